using System;

namespace Api.Models
{
    /// <summary>
    /// A department record, named by its title.
    /// </summary>
    public class DepartmentModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
