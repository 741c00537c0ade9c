using System;
using System.Collections.Generic;

namespace Api.Models
{
    /// <summary>
    /// An order of a store with its lines. Total and Remaining are computed by the server and
    /// stored as given.
    /// </summary>
    public class OrderModel
    {
        public Guid Id { get; set; }

        public string Num { get; set; } = null!;

        /// <summary>
        /// One of the MainKind texts.
        /// </summary>
        public string Kind { get; set; } = null!;

        /// <summary>
        /// An OrderStatus value held as its number.
        /// </summary>
        public int Status { get; set; }

        public string? Note { get; set; }

        public decimal Total { get; set; }

        public decimal Remaining { get; set; }

        /// <summary>
        /// Null while no customer address is attached.
        /// </summary>
        public Guid? AddressId { get; set; }

        public AddressModel? Address { get; set; }

        public BoardModel? Board { get; set; }

        public StoreModel? Store { get; set; }

        public List<OrderProductModel> OrderProducts { get; set; } = new();
    }
}
