/*
 * Carries dashboard figures as plain settable properties with no logic: integer counts for
 * tickets, job applications, organizations and subscriptions, and decimal payment amounts. Nothing
 * here checks that opened plus closed equals TicketsCount, or that the subscription counts add up.
 */
namespace Api.Models.HomeSummary
{
    public class DashboardHomeSummaryModel
    {
        public int TicketsCount { get; set; }
        public int TicketsOpened { get; set; }
        public int TicketsClosed { get; set; }
        public int JobApplications { get; set; }
        public int Organizations { get; set; }
        public int SubscriptionsCount { get; set; }
        public int SubscriptionsActive { get; set; }
        public int SubscriptionsNotActive { get; set; }
        public decimal PaymentVisa { get; set; }
        public decimal PaymentPayPal { get; set; }
        public decimal PaymentBankTransfer { get; set; }
        public decimal PaymentDashboard { get; set; }
    }
}
