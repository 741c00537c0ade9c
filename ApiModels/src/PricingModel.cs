using System;

namespace Api.Models
{
    /// <summary>
    /// A pricing record, named by its title.
    /// </summary>
    public class PricingModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
