using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.RRO
{
    /// <summary>
    /// The list of the types of the regulatory acts of the registers of expenditure obligations (entities DICTIONARY_RRO_NPA_TYPE_ZATO, DICTIONARY_RRO_FED_NPA_TYPE, DICTIONARY_RRO_SUB_NPA_TYPE, DICTIONARY_RRO_MO_NPA_TYPE): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_RRO_NPA_TYPE_ZATO")]
    [KnownEntityID("DICTIONARY_RRO_FED_NPA_TYPE")]
    [KnownEntityID("DICTIONARY_RRO_SUB_NPA_TYPE")]
    [KnownEntityID("DICTIONARY_RRO_MO_NPA_TYPE")]
    public class DictionaryRRONpaTypeModel : BaseDictionaryModel
    {
        public DictionaryRRONpaTypeModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
