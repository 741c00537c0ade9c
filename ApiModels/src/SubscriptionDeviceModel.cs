/*
 * Device registered under a subscription. It is identified by a DeviceId string and holds its
 * agent text, last-seen and creation times, and an optional device period.
 */
using System;

namespace Api.Models
{
    /// <summary>
    /// An operating device of a subscription (e.g. a POS).
    /// </summary>
    public class SubscriptionDeviceModel
    {
        public Guid Id { get; set; }

        public Guid SubscriptionId { get; set; }

        public string DeviceId { get; set; } = null!;

        public string DeviceAgent { get; set; } = null!;

        /// <summary>
        /// A plain setter; nothing here refreshes it.
        /// </summary>
        public DateTime LastSeen { get; set; }

        public DateTime CreatedDate { get; set; }

        public SubscriptionModel Subscription { get; set; } = null!;

        public SubscriptionDevicePeriodModel? SubscriptionDevicePeriod { get; set; }
    }
}
