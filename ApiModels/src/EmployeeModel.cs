using System;

namespace Api.Models
{
    /// <summary>
    /// An employee of the service desk.
    /// </summary>
    public class EmployeeModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; } = null!;
    }
}
