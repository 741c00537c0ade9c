/*
 * Support ticket under a department, optionally tied to a subscription or a driver. It holds a
 * number, subject, description, attachments, an int status, chat messages and solve details.
 */
using Draveza.ClassLib;
using System;
using System.Collections.Generic;

namespace Api.Models
{
    public class TicketModel
    {
        public Guid Id { get; set; }

        public Guid DepartmentId { get; set; }

        public Guid? SubscriptionId { get; set; }

        public Guid? DriverId { get; set; }

        /// <summary>
        /// Text; this class does not generate it.
        /// </summary>
        public string Number { get; set; } = null!;

        public string Subject { get; set; } = null!;

        public string Description { get; set; } = null!;

        public List<AttachmentModel?>? Attachment { get; set; }

        /// <summary>
        /// A bare int; its meaning and its link to the solve fields are not fixed here.
        /// </summary>
        public int Status { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Employee who solved the ticket; paired with SolvedDate.
        /// </summary>
        public Guid? SolvedBy { get; set; }

        /// <summary>
        /// When the ticket was solved.
        /// </summary>
        public DateTime? SolvedDate { get; set; }

        /// <summary>
        /// Closing note saved on solve.
        /// </summary>
        public string? SolvedNote { get; set; }

        public DepartmentModel Department { get; set; } = null!;

        public DriverModel? Driver { get; set; }

        public EmployeeModel? SolvedByNavigation { get; set; }

        public SubscriptionModel? Subscription { get; set; }

        /// <summary>
        /// Starts as null despite its non-null type; Attachment is also nullable, and neither is
        /// set to an empty list here.
        /// </summary>
        public List<TicketChatModel> TicketChats { get; set; } = null!;
    }
}
