using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The model of the statistics of the updates: the records of its entity.
    /// </summary>
    [KnownEntityID("UPDATE_STATISTICS")]
    public class UpdateStatisticsModel : BaseDictionaryModel
    {
        public UpdateStatisticsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
