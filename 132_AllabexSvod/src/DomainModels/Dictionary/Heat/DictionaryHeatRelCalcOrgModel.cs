using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the links of the heat calculations to organisations (entity HEAT_REL_CALC_ORG): the records of the base dictionary list with their own columns (dbo.heat_rel_calc_org_get, written by dbo.heat_rel_calc_org_save).
    /// </summary>
    [KnownEntityID("HEAT_REL_CALC_ORG")]
    public class DictionaryHeatRelCalcOrgModel : BaseDictionaryModel
    {
        public DictionaryHeatRelCalcOrgModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the calculation, the organisation, the dates of the link): dbo.heat_rel_calc_org_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.heat_rel_calc_org_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.heat_rel_calc_org_save.</summary>
        protected override string SaveProcedure => "dbo.heat_rel_calc_org_save";
    }
}
