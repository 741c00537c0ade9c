/*
 * A plain holder for the language, the hub and API addresses, and the API credentials, with no
 * logic of its own.
 */
namespace POS.Models
{
    public class AppConfig
    {
        public string Langauge { get; set; }
        public string HubUrl { get; set; }
        public string ApiUrl { get; set; }
        public string ApiKey { get; set; }
        public string ApiUser { get; set; }
        public string ApiPassword { get; set; }



    }
}
