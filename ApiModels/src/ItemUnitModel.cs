using System;

namespace Api.Models
{
    /// <summary>
    /// An item unit record, named by its title.
    /// </summary>
    public class ItemUnitModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
