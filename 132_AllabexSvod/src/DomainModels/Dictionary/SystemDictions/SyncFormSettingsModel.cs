using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the settings of the synchronisation of the forms (entity SYNC_FORM_SETTINGS): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("SYNC_FORM_SETTINGS")]
    public class SyncFormSettingsModel : BaseDictionaryModel
    {
        public SyncFormSettingsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
