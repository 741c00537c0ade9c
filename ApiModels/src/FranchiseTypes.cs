/*
 * Read-only static strings for two franchise types, each equal to its property name.
 */
namespace Api.Models
{
    public static class FranchiseTypes
    {
        public static string FOCUS { get { return "FOCUS"; } }
        public static string KFC { get { return "KFC"; } }
    }
}
