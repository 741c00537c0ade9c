using System;

namespace Api.Models
{
    /// <summary>
    /// The subscription of an organization; MaxDeviceCount bounds the devices that may sign in.
    /// </summary>
    public class SubscriptionModel
    {
        public Guid Id { get; set; }

        public int MaxDeviceCount { get; set; }
    }
}
