/*
 * Links a product to an addition, optionally through one of the product's options, with
 * navigations for all three.
 */
using System;

namespace Api.Models
{
    public class ProductAdditionModel
    {
        public Guid Id { get; set; }

        public Guid ProductId { get; set; }

        public Guid AdditionId { get; set; }

        public Guid? ProductOptionId { get; set; }

        public AdditionModel? Addition { get; set; }

        public ProductModel? Product { get; set; }

        public ProductOptionModel? ProductOption { get; set; }
    }
}
