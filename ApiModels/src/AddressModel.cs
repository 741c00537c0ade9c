using System;

namespace Api.Models
{
    /// <summary>
    /// A delivery address of a customer account.
    /// </summary>
    public class AddressModel
    {
        public Guid Id { get; set; }

        public Guid AccountId { get; set; }

        public string Description { get; set; } = null!;

        public AccountModel? Account { get; set; }
    }
}
