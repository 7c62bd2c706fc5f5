using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Multithreading;

namespace Allabex.Meta.DomainObjects.Adapters
{
    /// <summary>
    /// The synchronous list call of the older command code: loads the list the identifier names
    /// through the document list adapter.
    /// </summary>
    public static class DocumentListAdapterExtensions
    {
        public static DocumentListOutcome GetList(this DocumentListAdapter adapter, CommandArguments arguments,
            Allabex.Core.DomainObjects.OutcomeIdentifiers.DocumentListIdentifier identifier, ICancellationInfo cancellationInfo)
        {
            return adapter.LoadOutcomeAsync(identifier).GetAwaiter().GetResult();
        }
    }
}
