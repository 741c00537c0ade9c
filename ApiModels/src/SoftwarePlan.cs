/*
 * Read-only static decimal amounts for two plans, Gold at 200 and Platinum at 300.
 */
namespace Api.Models
{
    public static class SoftwarePlan
    {
        public static decimal Gold { get { return 200; } }
        public static decimal Platinum { get { return 300; } }
    }
}
