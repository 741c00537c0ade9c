/*
 * Read-only static strings for six point transaction kinds, each equal to its property name, with
 * RedeemCancel written as one word and no separator.
 */
namespace Api.Models
{
    public static class PointTransactionKind
    {
        public static string Earn { get { return "Earn"; } }
        public static string Void { get { return "Void"; } }
        public static string Redeem { get { return "Redeem"; } }
        public static string RedeemCancel { get { return "RedeemCancel"; } }
        public static string Refund { get { return "Refund"; } }
        public static string Adjust { get { return "Adjust"; } }
    }
}
