using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the organisations excluded from the access rules (entity ORG_ACCESS_EXCLUSION_DICT): the records of the base dictionary list with their own columns (dbo.org_access_exclusion_get, written by dbo.org_access_exclusion_save).
    /// </summary>
    [KnownEntityID("ORG_ACCESS_EXCLUSION_DICT")]
    public class OrganizationAccessExclusionDictionaryModel : BaseDictionaryModel
    {
        public OrganizationAccessExclusionDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (LINK_ORGANIZATION): dbo.org_access_exclusion_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.org_access_exclusion_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.org_access_exclusion_save.</summary>
        protected override string SaveProcedure => "dbo.org_access_exclusion_save";
    }
}
