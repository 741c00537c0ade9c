/*
 * Flattened product view for a menu. It holds product fields plus store, kitchen and category
 * title and image, an optional price and the product's units. ProductMenuUnitDto carries only a
 * unit's id, title and price.
 */
using System;
using System.Collections.Generic;

namespace Api.Models
{
    public class ProductMenuDto
    {
        public Guid Id { get; set; }

        public Guid? KitchenId { get; set; }

        public Guid CategoryId { get; set; }

        public Guid StoreId { get; set; }

        public string TitleAr { get; set; } = null!;

        public string TitleEn { get; set; } = null!;

        public string Title { get; set; } = null!;

        public string DescriptionAr { get; set; } = null!;

        public string DescriptionEn { get; set; } = null!;

        public string Description { get; set; } = null!;

        public string Image { get; set; } = null!;

        public bool Combo { get; set; }

        public bool Active { get; set; }

        public int UnitCount { get; set; }

        public bool Tobacco { get; set; }

        public string CategoryTitle { get; set; } = null!;

        public string CategoryImage { get; set; } = null!;

        /// <summary>
        /// Nullable and separate from the unit prices in ProductUnits; nothing in this class
        /// relates the two.
        /// </summary>
        public decimal? Price { get; set; }

        public bool PriceIncludeTax { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add units without a null check.
        /// </summary>
        public List<ProductMenuUnitDto> ProductUnits { get; set; } = new();
    }

    public class ProductMenuUnitDto
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;

        public decimal Price { get; set; }
    }
}
