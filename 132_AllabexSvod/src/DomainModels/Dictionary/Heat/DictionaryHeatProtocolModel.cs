using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the protocols of the heat tariffs (entity SVOD_HEAT_PROTOCOL): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("SVOD_HEAT_PROTOCOL")]
    public class DictionaryHeatProtocolModel : BaseDictionaryModel
    {
        public DictionaryHeatProtocolModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the number of the protocol): dbo.heat_protocol_list_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.heat_protocol_list_get";
            return identifier;
        }
    }
}
