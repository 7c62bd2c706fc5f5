namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// What a model over an adapter is made with: the models' common dependencies and the adapter
    /// that loads its outcome.
    /// </summary>
    public class AdapterModelDeps<TAdapter, TIdentifier, TOutcome>
    {
        public AdapterModelDeps(BaseModelDeps baseModelDeps, TAdapter adapter)
        {
            BaseModelDeps = baseModelDeps;
            Adapter = adapter;
        }

        public BaseModelDeps BaseModelDeps { get; }

        public TAdapter Adapter { get; }
    }
}
