/*
 * Store period with a start, an optional end and duration, who created and who closed it, money
 * figures and two flags. EndDate, Duration and ClosedBy are nullable, so they can stay unset while
 * the other fields are filled.
 */
using System;

namespace Api.Models
{
    public class PeriodModel
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public TimeSpan? Duration { get; set; }

        public Guid CreatedBy { get; set; }

        public Guid? ClosedBy { get; set; }

        public decimal Custody { get; set; }

        public decimal Cash { get; set; }

        public decimal Closure { get; set; }

        public bool Deported { get; set; }

        public bool InvoicesPostedAbility { get; set; }

        public decimal GrandTotal { get; set; }

        public UserModel? ClosedByNavigation { get; set; }

        public UserModel? CreatedByNavigation { get; set; }

        public StoreModel? Store { get; set; }
    }
}
