using System;

namespace Api.Models
{
    /// <summary>
    /// A table of a store. Category is the area's name as plain text.
    /// </summary>
    public class BoardModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;

        public string? Category { get; set; }

        /// <summary>
        /// The open order on the table; null when the table is free.
        /// </summary>
        public Guid? LastOrderId { get; set; }
    }
}
