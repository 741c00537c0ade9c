/*
 * Read-only static strings for the two online payment methods, COD and Visa.
 */
namespace Api.Models
{
    public static class OnlinePaymentMethods
    {
        public static string COD { get { return "COD"; } }
        public static string Visa { get { return "Visa"; } }
    }
}
