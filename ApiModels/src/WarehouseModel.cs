/*
 * Warehouse tied to a store by StoreId, holding TitleAr, TitleEn and a separate Title, none
 * derived from the others.
 */
using System;

namespace Api.Models
{
    public class WarehouseModel
    {
        public Guid Id { get; set; }
        public Guid StoreId { get; set; }
        public string TitleAr { get; set; }
        public string TitleEn { get; set; }
        public string Title { get; set; }
        public StoreModel Store { get; set; }
    }
}
