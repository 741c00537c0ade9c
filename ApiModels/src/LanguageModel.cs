using System;

namespace Api.Models
{
    /// <summary>
    /// A language record, named by its title.
    /// </summary>
    public class LanguageModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;
    }
}
