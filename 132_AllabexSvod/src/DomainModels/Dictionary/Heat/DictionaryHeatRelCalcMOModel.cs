using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the links of the heat calculations to municipalities (entity HEAT_REL_CALC_MO): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("HEAT_REL_CALC_MO")]
    public class DictionaryHeatRelCalcMOModel : BaseDictionaryModel
    {
        public DictionaryHeatRelCalcMOModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the calculation and the municipality picked): dbo.heat_rel_calc_mo_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.heat_rel_calc_mo_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.heat_rel_calc_mo_save.</summary>
        protected override string SaveProcedure => "dbo.heat_rel_calc_mo_save";
    }
}
