using System;

namespace Api.Models
{
    /// <summary>
    /// A sold unit of a product (such as a size) with its own price.
    /// </summary>
    public class ProductUnitModel
    {
        public Guid Id { get; set; }

        public Guid ProductId { get; set; }

        public string Title { get; set; } = null!;

        public decimal Price { get; set; }

        public ProductModel? Product { get; set; }
    }
}
