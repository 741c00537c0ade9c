/*
 * Payment by an organization, with amount, currency, method text, a boolean status, attachments
 * and an optional organization navigation.
 */
using Draveza.ClassLib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace Api.Models
{
    public class PaymentModel
    {
        public Guid Id { get; set; }

        public Guid OrganizationId { get; set; }

        public string ReferenceId { get; set; } = null!;

        public decimal Amount { get; set; }

        public string Currency { get; set; } = null!;

        public string PaymentMethod { get; set; } = null!;

        public bool Status { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// This is Newtonsoft's JsonIgnore, so Newtonsoft serialization skips the list. The list
        /// starts empty rather than null.
        /// </summary>
        [JsonIgnore]
        public List<AttachmentModel> Attachment { get; set; } = new();

        public OrganizationModel? Organization { get; set; }
    }
}
