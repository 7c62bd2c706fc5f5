using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the organisations (entity DICTIONARY_UCHR): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_UCHR")]
    public class OrganizationsDictionaryModel : BaseDictionaryModel
    {
        public OrganizationsDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
