using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the calculations of the heat tariffs (entity DICTIONARY_HEAT_CALC): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_HEAT_CALC")]
    public class DictionaryHeatCalcModel : BaseDictionaryModel
    {
        public DictionaryHeatCalcModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the tariff, the organisation and the municipality picked): dbo.heat_calc_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.heat_calc_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.heat_calc_save.</summary>
        protected override string SaveProcedure => "dbo.heat_calc_save";
    }
}
