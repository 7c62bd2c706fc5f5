using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the types of organisations (entity DICTIONARY_UCHR_TYPE): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_UCHR_TYPE")]
    public class OrganizationTypesDictionaryModel : BaseDictionaryModel
    {
        public OrganizationTypesDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
