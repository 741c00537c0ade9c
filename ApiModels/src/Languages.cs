/*
 * Read-only static language codes, lowercase en and ar, unlike the capitalized property names.
 */
namespace Api.Models
{
    public static class Languages
    {
        public static string EN { get { return "en"; } }
        public static string AR { get { return "ar"; } }
    }
}
