using System.Collections.Generic;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary._86N
{
    /// <summary>
    /// The list of the organisations of the OGS (order 86n) (the entity it is opened with): the records of the base dictionary list with their own columns (dbo.ogs_organization_get, written by dbo.ogs_organization_save).
    /// </summary>
    public class OGSDictionaryEditModel : BaseDictionaryModel
    {
        public OGSDictionaryEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The link of the universal dictionary of the OGS, once looked up (null: not yet).</summary>
        public int? OgsDictionaryLink { get; set; }

        /// <summary>The read of the records with their own columns (LINK_ORGANIZATION, ORGANIZATION_CODE, ORGANIZATION_NAME, NAME_SHORT, the OGS_* columns, LINK_DICTION_ROW, LINK_DICTION_ROW_HISTORY): dbo.ogs_organization_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.ogs_organization_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.ogs_organization_save.</summary>
        protected override string SaveProcedure => "dbo.ogs_organization_save";
    }
}
