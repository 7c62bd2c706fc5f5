using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.RRO
{
    /// <summary>
    /// The list of the regulatory acts of the registers of expenditure obligations (entities DICTIONARY_RRO_NPA_ZATO, DICTIONARY_RRO_FED_NPA, DICTIONARY_RRO_SUB_NPA, DICTIONARY_RRO_MO_NPA): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_RRO_NPA_ZATO")]
    [KnownEntityID("DICTIONARY_RRO_FED_NPA")]
    [KnownEntityID("DICTIONARY_RRO_SUB_NPA")]
    [KnownEntityID("DICTIONARY_RRO_MO_NPA")]
    public class DictionaryRRONpaModel : BaseDictionaryModel
    {
        public DictionaryRRONpaModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
