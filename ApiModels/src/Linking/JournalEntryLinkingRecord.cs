using System;

namespace Api.Models.Linking
{
    /// <summary>
    /// One line of a linked journal entry: the account and its debit or credit amount.
    /// </summary>
    public class JournalEntryLinkingRecord
    {
        public Guid ChartOfAccountId { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
    }
}
