/*
 * Quantity of an item unit that makes up a product unit, with a refundable flag. Both navigations
 * start as null.
 */
using System;

namespace Api.Models
{
    public class ProductPortionModel
    {
        public Guid Id { get; set; }

        public Guid ProductUnitId { get; set; }

        public Guid ItemUnitId { get; set; }

        public decimal Qty { get; set; }

        public bool Refundable { get; set; }

        public ItemUnitModel ItemUnit { get; set; } = null!;

        public ProductUnitModel ProductUnit { get; set; } = null!;
    }
}
