/*
 * Read-only static strings for the two money kinds, Payment and Receipt.
 */
namespace Api.Models
{
    public static class MoneyKind
    {
        public static string Payment { get { return "Payment"; } }
        public static string Receipt { get { return "Receipt"; } }
    }
}
