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
    }
}
