using System;

namespace Api.Models
{
    /// <summary>
    /// A delivery driver.
    /// </summary>
    public class DriverModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; } = null!;
    }
}
