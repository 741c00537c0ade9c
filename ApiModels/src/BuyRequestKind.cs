/*
 * Read-only static strings for the two buy request kinds, Purchase and Transfer.
 */
namespace Api.Models
{
    public static class BuyRequestKind
    {
        public static string Purchase { get { return "Purchase"; } }
        public static string Transfer { get { return "Transfer"; } }
    }
}
