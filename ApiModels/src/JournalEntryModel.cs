namespace Api.Models
{
    /// <summary>
    /// An amount recorded against a journal.
    /// </summary>
    public class JournalEntryModel
    {
        public JournalModel Journal { get; set; } = null!;

        public decimal Amount { get; set; }
    }
}
