/*
 * Product option with bilingual titles, MaxCount and Qty limits, an active flag and its product
 * additions.
 */
using System;
using System.Collections.Generic;

namespace Api.Models
{
    public class ProductOptionModel
    {
        public Guid Id { get; set; }

        public Guid ProductId { get; set; }

        public string TitleAr { get; set; } = null!;

        public string TitleEn { get; set; } = null!;

        public string Title { get; set; } = null!;

        public int MaxCount { get; set; }

        public int Qty { get; set; }

        public bool Active { get; set; }

        public ProductModel? Product { get; set; }

        /// <summary>
        /// Nullable and uninitialized, so a new option has null here rather than an empty list.
        /// </summary>
        public List<ProductAdditionModel>? ProductAdditions { get; set; }
    }
}
