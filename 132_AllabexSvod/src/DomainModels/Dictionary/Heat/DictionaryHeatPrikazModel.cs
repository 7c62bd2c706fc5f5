using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the orders of the heat tariffs (entity DICTIONARY_HEAT_PRIKAZ): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_HEAT_PRIKAZ")]
    public class DictionaryHeatPrikazModel : BaseDictionaryModel
    {
        public DictionaryHeatPrikazModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the number of the order): dbo.heat_prikaz_list_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.heat_prikaz_list_get";
            return identifier;
        }
    }
}
