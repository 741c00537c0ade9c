using System;
using System.Collections.Generic;

namespace Api.Models
{
    /// <summary>
    /// One line of an order: a product unit with its quantity, price, discount and additions.
    /// </summary>
    public class OrderProductModel
    {
        public Guid Id { get; set; }

        public Guid ProductUnitId { get; set; }

        public ProductUnitModel ProductUnit { get; set; } = null!;

        public decimal Qty { get; set; }

        public decimal Price { get; set; }

        public decimal DiscountPer { get; set; }

        public string? Note { get; set; }

        /// <summary>
        /// Stored as the server computed it; local edits do not change it.
        /// </summary>
        public decimal Total { get; set; }

        public List<OrderProductsAdditionModel> OrderProductsAdditions { get; set; } = new();
    }
}
