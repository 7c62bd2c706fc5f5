using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Schedule
{
    /// <summary>
    /// The model of the choice of the reports to synchronise between the databases: the list of the
    /// records of its entity, opened for the profile of the synchronisation (its identifier's links).
    /// </summary>
    public class DataBaseSyncReportsSelectModel : BaseDictionaryModel
    {
        public DataBaseSyncReportsSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
