/*
 * Rating given to a store, kept as text rather than a number, with its creation date.
 */
using System;

namespace Api.Models
{
    public class StoreRateModel
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public string Rate { get; set; } = null!;

        public DateTime CreatedDate { get; set; }

        public StoreModel Store { get; set; } = null!;
    }
}
