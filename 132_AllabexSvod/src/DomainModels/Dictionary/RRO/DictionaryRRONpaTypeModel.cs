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

        /// <summary>
        /// The universal dictionary that holds the types (the one whose code is the list's entity;
        /// dbo.unidict_link_get; none: 0).
        /// </summary>
        public int DictionLink => Allabex.Svod.DomainModels.Dictionary.SystemDictions.OrganizationModel
            .GetDictionaryUnidictLink(null, DictionaryDataSource, EntityID?.Value).GetValueOrDefault();
    }
}
