using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// A model whose data is the outcome its adapter loads for an identifier.
    /// </summary>
    public abstract class AsyncAdapterModel<TAdapter, TIdentifier, TOutcome> : BaseModel
        where TAdapter : IAsyncLoadingAdapter<TIdentifier, TOutcome>
        where TIdentifier : class
    {
        protected AsyncAdapterModel(AdapterModelDeps<TAdapter, TIdentifier, TOutcome> deps) : base(deps.BaseModelDeps)
        {
            Adapter = deps.Adapter;
        }

        protected TAdapter Adapter { get; }

        /// <summary>
        /// How the model's outcome is cached; none unless a model says otherwise: each GetDataAsync reaches the adapter.
        /// </summary>
        public virtual CACHE_MODE CacheMode => CACHE_MODE.NONE;

        /// <summary>
        /// Loads the outcome of the identifier (null: the one the model was resolved for) and keeps it
        /// as the model's outcome.
        /// </summary>
        public async Task<TOutcome> GetDataAsync(TIdentifier identifier = null, CancellationToken cancellationToken = default)
        {
            var outcome = await Adapter.LoadOutcomeAsync(identifier ?? Identifier as TIdentifier, cancellationToken).ConfigureAwait(false);
            Outcome = outcome as IOutcome;
            return outcome;
        }
    }
}
