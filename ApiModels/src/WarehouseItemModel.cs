/*
 * Pairs one item with one warehouse, holding a decimal quantity and average price. ItemId and
 * WarehouseId are plain Guids, set separately from the Item and Warehouse objects.
 */
using System;

namespace Api.Models
{
    public class WarehouseItemModel
    {
        public Guid Id { get; set; }
        public Guid WarehouseId { get; set; }
        public Guid ItemId { get; set; }
        public decimal Qty { get; set; }
        public decimal AvgPrice { get; set; }
        public ItemModel Item { get; set; }
        public WarehouseModel Warehouse { get; set; }
    }
}
