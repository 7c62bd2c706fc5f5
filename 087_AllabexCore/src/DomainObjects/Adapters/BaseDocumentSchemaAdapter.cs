using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// An adapter that loads a description of an object's document (its settings, its form) by an identifier.
    /// </summary>
    public abstract class BaseDocumentSchemaAdapter<TOutcome, TIdentifier> : BaseAdapter
    {
        protected BaseDocumentSchemaAdapter(IAdapterContext context) : base(context)
        {
        }

        public abstract Task<TOutcome> LoadOutcomeAsync(TIdentifier identifier, CancellationToken cancellationToken = default);
    }
}
