using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.News
{
    /// <summary>
    /// The news shown to a user (<see cref="UserLink"/>, the receiver) in a desktop (1) or web (2)
    /// client (<see cref="ClientType"/>).
    /// </summary>
    public class NewsIdentifier : IOutcomeIdentifier
    {
        public NewsIdentifier()
        {
            Mode = 3;
        }

        /// <summary>The user the news are for.</summary>
        public int UserLink { get; set; }

        /// <summary>The kind of the client window: 1 desktop, 2 web.</summary>
        public byte ClientType { get; set; }

        /// <summary>
        /// Leave out the operative news (true, the check at login); false shows the operative news too.
        /// </summary>
        public bool CheckOperative { get; set; }

        /// <summary>Only check that such news exist.</summary>
        public bool CheckNewsExists { get; set; }

        /// <summary>Search: 1 by title, 2 by text, 3 (the default) by both.</summary>
        public int Mode { get; set; }
    }
}
