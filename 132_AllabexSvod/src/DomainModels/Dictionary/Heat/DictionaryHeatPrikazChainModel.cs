using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the chains of the orders of the heat tariffs (entity DICTIONARY_HEAT_PRIKAZ_CHAIN): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_HEAT_PRIKAZ_CHAIN")]
    public class DictionaryHeatPrikazChainModel : BaseDictionaryModel
    {
        public DictionaryHeatPrikazChainModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the new and the old order picked): dbo.heat_prikaz_chain_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.heat_prikaz_chain_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.heat_prikaz_chain_save.</summary>
        protected override string SaveProcedure => "dbo.heat_prikaz_chain_save";
    }
}
