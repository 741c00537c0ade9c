/*
 * Records an int kind of event for a user at a creation time.
 */
using System;

namespace Api.Models
{
    public class UserHistoryModel
    {
        public Guid Id { get; set; }

        public Guid UserId { get; set; }

        public int Kind { get; set; }

        public DateTime CreatedDate { get; set; }

        public UserModel User { get; set; } = null!;
    }
}
