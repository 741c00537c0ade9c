/*
 * Price of a product unit under one pricing entry. Both navigations are typed non-null but are
 * null until assigned.
 */
using System;

namespace Api.Models
{
    public class ProductPricingModel
    {
        public Guid Id { get; set; }

        public Guid ProductUnitId { get; set; }

        public Guid PricingId { get; set; }

        public decimal Price { get; set; }

        public PricingModel Pricing { get; set; } = null!;

        public ProductUnitModel ProductUnit { get; set; } = null!;
    }
}
