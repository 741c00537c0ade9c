/*
 * Points-account entry holding a kind, a point count, its money equivalent and the balance after
 * it, optionally tied to an order.
 */
using System;

namespace Api.Models
{
    public class PointTransactionModel
    {
        public Guid Id { get; set; }

        public Guid AccountId { get; set; }

        public Guid? OrderId { get; set; }

        /// <summary>
        /// Denormalised order number.
        /// </summary>
        public string? OrderNum { get; set; }

        public string Kind { get; set; } = null!;

        public int Points { get; set; }

        public decimal Equivalent { get; set; }

        /// <summary>
        /// Stored as given; nothing here computes it from Points.
        /// </summary>
        public int BalanceAfter { get; set; }

        public string? Note { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
