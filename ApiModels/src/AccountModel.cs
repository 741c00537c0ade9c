using System;
using System.Collections.Generic;

namespace Api.Models
{
    /// <summary>
    /// A customer account with its loyalty point balance and delivery addresses.
    /// </summary>
    public class AccountModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;

        public string Phone { get; set; } = null!;

        public int Points { get; set; }

        public List<AddressModel>? Addresses { get; set; }
    }
}
