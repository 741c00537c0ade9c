/*
 * Describes one connection session for JSON exchange, with wire names set explicitly. UserName
 * travels under the JSON name storeId, and IP is a constant rather than a recorded address.
 */
using Newtonsoft.Json;
using System;

namespace Api.Models.Models
{
    public class SessionModel
    {
        /// <summary>
        /// The JSON key storeId is bound to the UserName property, so serialized output uses
        /// storeId and incoming storeId fills UserName.
        /// </summary>
        [JsonProperty("storeId")]
        public string UserName { get; set; }

        [JsonProperty("connectionId")]
        public string ConnectionId { get; set; }

        [JsonProperty("lastActivity")]
        public DateTime LastActivity { get; set; }

        [JsonProperty("minutesSinceLastActivity")]
        public double MinutesSinceLastActivity { get; set; }

        public string IP
        {
            get
            {
                // It always returns the same fixed text, has no setter and no JsonProperty name.
                return "غير متوفر";
            }
        }
    }
}
