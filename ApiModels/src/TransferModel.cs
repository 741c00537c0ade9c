/*
 * Money transfer from one store to another. It is split into cash, Visa with a reference, and a
 * bank deposit with date, number and attachments. It also holds a total, a custom date, and who
 * created and edited it.
 */
using Draveza.ClassLib;
using System;
using System.Collections.Generic;

namespace Api.Models
{
    public class TransferModel
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public Guid ToStoreId { get; set; }

        public Guid? BankId { get; set; }

        public decimal Cash { get; set; }

        public decimal Visa { get; set; }

        public string? VisaReference { get; set; }

        public decimal Deposit { get; set; }

        public DateTime? DepositDate { get; set; }

        public string? DepositNumber { get; set; }

        public List<AttachmentModel>? DepositAttachment { get; set; }

        public string? Note { get; set; }

        /// <summary>
        /// Stored as given; this class does not sum Cash, Visa and Deposit.
        /// </summary>
        public decimal Total { get; set; }

        /// <summary>
        /// Separate from CreatedDate and not nullable.
        /// </summary>
        public DateTime CustomDate { get; set; }

        public DateTime CreatedDate { get; set; }

        public Guid CreatedBy { get; set; }

        public Guid? EditedBy { get; set; }

        public BankModel? Bank { get; set; }

        public UserModel? CreatedByNavigation { get; set; }

        public UserModel? EditedByNavigation { get; set; }

        public StoreModel? Store { get; set; }

        public StoreModel? ToStore { get; set; }
    }
}
