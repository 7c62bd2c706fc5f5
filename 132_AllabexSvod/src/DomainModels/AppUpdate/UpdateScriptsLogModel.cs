using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The model of the log of the update scripts run: the records of its entity.
    /// </summary>
    [KnownEntityID("UPDATE_SCRIPTS_LOG")]
    public class UpdateScriptsLogModel : BaseDictionaryModel
    {
        public UpdateScriptsLogModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
