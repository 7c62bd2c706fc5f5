using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the versions of the heat tariffs (entity HEAT_VERSION): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("HEAT_VERSION")]
    public class DictionaryHeatVersionModel : BaseDictionaryModel
    {
        public DictionaryHeatVersionModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
