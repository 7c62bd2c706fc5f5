using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Selection
{
    /// <summary>
    /// The result of a saved selection: the link of the selection (LINK_SELECT) that is run.
    /// </summary>
    public class SelectionResultIdentifier : IOutcomeIdentifier
    {
        public int SelectionLink { get; set; }

        public override bool Equals(object obj)
        {
            return obj is SelectionResultIdentifier other && other.SelectionLink == SelectionLink;
        }

        public override int GetHashCode()
        {
            return SelectionLink.GetHashCode();
        }
    }
}
