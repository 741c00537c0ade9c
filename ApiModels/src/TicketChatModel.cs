/*
 * Message in a ticket's chat with optional text, attachments, an int status and an optional
 * employee.
 */
using Draveza.ClassLib;
using System;
using System.Collections.Generic;

namespace Api.Models
{
    public class TicketChatModel
    {
        public Guid Id { get; set; }

        public Guid TicketId { get; set; }

        public Guid? EmployeeId { get; set; }

        public string? Message { get; set; }

        /// <summary>
        /// Both the list and its entries may be null, so readers check each level.
        /// </summary>
        public List<AttachmentModel?>? Attachment { get; set; }

        public DateTime CreatedDate { get; set; }

        public int Status { get; set; }

        public EmployeeModel? Employee { get; set; }

        public TicketModel Ticket { get; set; } = null!;
    }
}
