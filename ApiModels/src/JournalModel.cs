using System;

namespace Api.Models
{
    /// <summary>
    /// A payment journal (such as a card network) that card amounts are recorded against.
    /// </summary>
    public class JournalModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
