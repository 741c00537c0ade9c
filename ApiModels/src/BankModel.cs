using System;

namespace Api.Models
{
    /// <summary>
    /// A bank record, named by its title.
    /// </summary>
    public class BankModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
