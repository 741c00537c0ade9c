/*
 * Read-only static strings naming the two account kinds, Customer and Supplier.
 */
namespace Api.Models
{
    public static class AccountKind
    {
        public static string Customer { get { return "Customer"; } }
        public static string Supplier { get { return "Supplier"; } }
    }
}
