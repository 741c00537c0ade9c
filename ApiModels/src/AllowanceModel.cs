using System;

namespace Api.Models
{
    /// <summary>
    /// An allowance record, named by its title.
    /// </summary>
    public class AllowanceModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
