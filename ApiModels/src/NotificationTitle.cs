/*
 * Read-only static notification titles, each a longer text than its property name.
 */
namespace Api.Models
{
    public static class NotificationTitle
    {
        public static string POS { get { return "Berry POS"; } }
        public static string Meals { get { return "Berry Meals"; } }
        public static string Driver { get { return "Berry Driver"; } }
    }
}
