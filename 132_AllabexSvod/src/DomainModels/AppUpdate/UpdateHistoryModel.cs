using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The model of the list of the updates installed (the history of the updates): the records of its entity.
    /// </summary>
    [KnownEntityID("UPDATE_HISTORY")]
    public class UpdateHistoryModel : BaseDictionaryModel
    {
        public UpdateHistoryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
