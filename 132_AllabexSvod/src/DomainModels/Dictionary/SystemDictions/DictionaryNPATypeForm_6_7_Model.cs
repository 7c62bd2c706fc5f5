using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the types of the regulatory acts of the forms 6 and 7 (entity DICTIONARY_NPA_TYPE_FORM_6_7): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_NPA_TYPE_FORM_6_7")]
    public class DictionaryNPATypeForm_6_7_Model : BaseDictionaryModel
    {
        public DictionaryNPATypeForm_6_7_Model(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
