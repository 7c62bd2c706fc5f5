using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the organisations excluded from the access rules (entity ORG_ACCESS_EXCLUSION_DICT): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("ORG_ACCESS_EXCLUSION_DICT")]
    public class OrganizationAccessExclusionDictionaryModel : BaseDictionaryModel
    {
        public OrganizationAccessExclusionDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
