/*
 * Read-only static strings for six kinds, each equal to its property name, so comparisons must use
 * these exact spellings, Takaway and Comming included.
 */
namespace Api.Models
{
    public static class MainKind
    {
        public static string Hall { get { return "Hall"; } }
        public static string Delivery { get { return "Delivery"; } }
        public static string Takaway { get { return "Takaway"; } }
        public static string Inner { get { return "Inner"; } }
        public static string Outer { get { return "Outer"; } }
        public static string Comming { get { return "Comming"; } }
    }
}
