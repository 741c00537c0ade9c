using System;

namespace Api.Models
{
    /// <summary>
    /// A currency record, named by its title.
    /// </summary>
    public class CurrencyModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
