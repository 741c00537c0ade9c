using System;

namespace Api.Models
{
    /// <summary>
    /// A kitchen record, named by its title.
    /// </summary>
    public class KitchenModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
