using System;

namespace Api.Models
{
    /// <summary>
    /// An item record, named by its title.
    /// </summary>
    public class ItemModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
