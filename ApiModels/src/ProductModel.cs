/*
 * Product shapes for the API. ProductModel holds bilingual texts, flags and store links.
 * BulkProductModel bundles a product with its units, additions and options. The smaller classes
 * wrap a product addition with a decimal quantity or a checked flag, and wrap an option with its
 * checkable additions.
 */
using System;
using Draveza.ClassLib;
using System.Collections.Generic;

namespace Api.Models
{
    public class ProductModel
    {
        public Guid Id { get; set; }

        public Guid CategoryId { get; set; }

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

        public bool AllStores { get; set; }

        public CategoryModel? Category { get; set; }

        /// <summary>
        /// Starts empty. AllStores is a separate flag, and nothing here keeps it in line with this
        /// list.
        /// </summary>
        public List<ProductStoreModel> ProductStores { get; set; } = new();
    }


    public class BulkProductModel
    {
        /// <summary>
        /// All four members are nullable and uninitialized, so a bulk payload may omit any part,
        /// including the product itself.
        /// </summary>
        public ProductModel? Product { get; set; }

        public List<ProductUnitModel>? ProductUnits { get; set; }

        public List<QtyProductAdditionModel>? ProductAdditions { get; set; }

        public List<CustomProductOptionModel>? ProductOptions { get; set; }

    }


    public class CustomProductOptionModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;

        public int MaxCount { get; set; }

        public int Qty { get; set; }

        /// <summary>
        /// Unlike ProductStores, this list is null until assigned, despite its non-null type.
        /// </summary>
        public List<CheckedProductAdditionModel> ProductAdditions { get; set; } = null!;
    }

    public class QtyProductAdditionModel
    {
        public ProductAdditionModel ProductAddition { get; set; } = null!;

        public decimal Qty { get; set; }
    }
    public class CheckedProductAdditionModel
    {
        public ProductAdditionModel ProductAddition { get; set; } = null!;

        public bool Checked { get; set; }
    }
}
