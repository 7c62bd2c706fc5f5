using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the statuses of the saved forms (entity DICTIONARY_SAVED_FORM_STATUS): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_SAVED_FORM_STATUS")]
    public class SavedFormStatusesDictionaryModel : BaseDictionaryModel
    {
        public SavedFormStatusesDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
