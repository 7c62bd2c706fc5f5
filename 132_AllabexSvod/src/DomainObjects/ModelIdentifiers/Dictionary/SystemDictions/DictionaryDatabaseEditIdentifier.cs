using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions
{
    /// <summary>
    /// A database of the dictionary of databases (compared with the accounting server's reports) by
    /// its link; a new one copies <see cref="CopyLink"/>.
    /// </summary>
    public class DictionaryDatabaseEditIdentifier : IOutcomeIdentifier
    {
        public int Link { get; set; }

        public int? CopyLink { get; set; }
    }
}
