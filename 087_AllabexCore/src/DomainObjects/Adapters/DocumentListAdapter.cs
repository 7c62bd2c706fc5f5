using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the plain document lists.
    /// </summary>
    public class DocumentListAdapter : DocumentListAdapter<DocumentListIdentifier, DocumentListOutcome>
    {
    }
}
