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
    }
}
