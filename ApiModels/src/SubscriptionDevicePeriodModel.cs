using System;

namespace Api.Models
{
    /// <summary>
    /// The paid period of one subscription device.
    /// </summary>
    public class SubscriptionDevicePeriodModel
    {
        public Guid Id { get; set; }
    }
}
