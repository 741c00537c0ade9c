/*
 * Posts a template WhatsApp message as JSON to an external conversations endpoint. It uses an
 * access key, channel, template namespace and template name held in static fields. SetConfigration
 * must run first, and its values are shared by every later send. Send starts the post and swallows
 * errors.
 */
using Newtonsoft.Json;

namespace Draveza.ClassLib
{
    public static class WhatsApp
    {
        private static string AccessKey { get; set; }
        private static string ChanelId { get; set; }
        private static string Namespace { get; set; }
        private static string TemplateName { get; set; }
        public static void SetConfigration(string AccessKey, string ChanelId, string Namespace, string TemplateName)
        {
            WhatsApp.AccessKey = AccessKey;
            WhatsApp.ChanelId = ChanelId;
            WhatsApp.Namespace = Namespace;
            WhatsApp.TemplateName = TemplateName;
        }
        public static void Send(string message, string phone, string lang = "en")
        {
            try
            {
                // The task is not awaited, so Send returns while the post may still be running,
                // and the response text is discarded.
                SendWhatsAppMessage(lang, phone, message);
            }
            catch { }
        }
        private static async Task<string> SendWhatsAppMessage(string Lang, string Phone, string Message)
        {
            // The "hsm" payload sends a template. @namespace escapes the C# keyword, a null
            // language falls back to "en", and CRLF line breaks become spaces.
            var messageObj = new
            {
                type = "hsm",
                to = Phone,
                from = ChanelId,
                content = new
                {
                    hsm = new
                    {
                        @namespace = Namespace,
                        templateName = TemplateName,
                        language = new { code = Lang?.ToLower() ?? "en" },
                        components = new[] { new { text = Message.Replace("\r\n", " ") } }
                    }
                }
            };
            string baseaddress = "https://conversations.messagebird.com/";
            using HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("Authorization", "AccessKey " + AccessKey);
            var content = new StringContent(JsonConvert.SerializeObject(messageObj), System.Text.Encoding.UTF8, "application/json");
            client.BaseAddress = new Uri(baseaddress);
            HttpResponseMessage response = await client.PostAsync("v1/send", content);
            // A non-success status code throws here instead of the body being returned.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
