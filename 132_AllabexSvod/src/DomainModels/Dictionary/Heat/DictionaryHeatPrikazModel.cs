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
    }
}
