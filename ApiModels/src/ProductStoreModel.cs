/*
 * Places a product in a store, optionally with a kitchen, and records when the link was created.
 */
using System;

namespace Api.Models
{
    public class ProductStoreModel
    {
        public Guid Id { get; set; }

        public Guid ProductId { get; set; }

        public Guid StoreId { get; set; }

        public Guid? KitchenId { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Nullable to match the optional KitchenId.
        /// </summary>
        public KitchenModel? Kitchen { get; set; }

        public ProductModel Product { get; set; } = null!;

        public StoreModel Store { get; set; } = null!;
    }
}
