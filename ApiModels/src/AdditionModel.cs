using System;

namespace Api.Models
{
    /// <summary>
    /// An extra that can be added to products, with its sale price and cost.
    /// </summary>
    public class AdditionModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;

        public decimal Price { get; set; }

        public decimal Cost { get; set; }
    }
}
