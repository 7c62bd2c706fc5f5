using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter that loads a document list named by TIdentifier into TOutcome.
    /// </summary>
    public abstract class DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        /// <summary>
        /// Loads the list the identifier names. Each list's adapter knows its query; this one has
        /// none and says so.
        /// </summary>
        public virtual System.Threading.Tasks.Task<TOutcome> LoadOutcomeAsync(TIdentifier identifier, System.Threading.CancellationToken cancellationToken = default)
        {
            throw new System.NotSupportedException($"{GetType().Name} has no query for the list {identifier?.ObjectCode}.");
        }
    }
}
