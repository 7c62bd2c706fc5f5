namespace Allabex.Svod.DomainObjects.ModelIdentifiers.SystemJournal
{
    /// <summary>
    /// An object the system journal is opened on (by its link).
    /// </summary>
    public class JournalLinks
    {
        public JournalLinks(int link)
        {
            Link = link;
        }

        /// <summary>Link of the object.</summary>
        public int Link { get; set; }
    }
}
