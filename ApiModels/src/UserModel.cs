/*
 * Store user with phone, password, token and SMS code fields, confirmed, status and administrator
 * flags, cash and Visa amounts, ticket printer settings and an optional Google2Fa value.
 */
using System;

namespace Api.Models
{
    public class UserModel
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public string Uid { get; set; } = null!;

        public string Name { get; set; } = null!;

        public string Phone { get; set; } = null!;

        public string Password { get; set; } = null!;

        public string Token { get; set; } = null!;

        public string SmsCode { get; set; } = null!;

        public bool Confirmed { get; set; }

        public bool Status { get; set; }

        public bool Administrator { get; set; }

        public decimal Cash { get; set; }

        public decimal Visa { get; set; }

        /// <summary>
        /// A required Guid, while TicketPrinter is nullable, so the navigation may be unset even
        /// when the id is.
        /// </summary>
        public Guid TicketPrinterId { get; set; }

        public int TicketCopies { get; set; }

        public bool TicketPrinting { get; set; }

        public string? Google2Fa { get; set; }

        public StoreModel? Store { get; set; }

        public PrinterModel? TicketPrinter { get; set; }
    }
}
