/*
 * Record tied to a period by PeriodId, holding an invoice count, a status flag and a sending date.
 * SentBy is nullable, so a record may have no sender id.
 */
using System;

namespace Api.Models
{
    public class ZatcaModel
    {
        public Guid Id { get; set; }
        public Guid PeriodId { get; set; }
        public int InvoicesCount { get; set; }
        public bool Status { get; set; }
        public DateTime SendingDate { get; set; }
        public Guid? SentBy { get; set; }
        public PeriodModel Period { get; set; }
        public UserModel SentByNavigation { get; set; }
    }
}
