/*
 * Read-only static strings for eight invoice kinds, each getter returning the exact text of its
 * own property name.
 */
namespace Api.Models
{
    public static class InvoiceKind
    {
        /// <summary>
        /// Purchase and Transfer hold the same text as the BuyRequestKind values, so the two sets
        /// compare equal as strings.
        /// </summary>
        public static string Purchase { get { return "Purchase"; } }
        public static string Transfer { get { return "Transfer"; } }
        public static string Inventory { get { return "Inventory"; } }
        public static string Compromise { get { return "Compromise"; } }
        public static string Consumption { get { return "Consumption"; } }
        public static string Corrupted { get { return "Corrupted"; } }
        public static string Refund { get { return "Refund"; } }
        public static string Production { get { return "Production"; } }
    }
}
