using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.News
{
    /// <summary>
    /// The news item being edited (<see cref="NewsLink"/>; a placeholder link for a new one), opened as
    /// a copy when <see cref="CopyOutcome"/>.
    /// </summary>
    public class NewsEditIdentifier : IOutcomeIdentifier
    {
        public int NewsLink { get; set; }

        public bool CopyOutcome { get; set; }
    }
}
