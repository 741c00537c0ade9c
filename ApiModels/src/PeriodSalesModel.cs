/*
 * Pairs a period with a sales grand total and a count.
 */
namespace Api.Models
{
    public class PeriodSalesModel
    {
        public PeriodModel Period { get; set; } = null!;

        public decimal GrandTotal { get; set; }

        public int Count { get; set; }
    }
}
