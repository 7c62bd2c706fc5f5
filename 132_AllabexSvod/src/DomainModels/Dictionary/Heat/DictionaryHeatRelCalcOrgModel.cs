using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the links of the heat calculations to organisations (entity HEAT_REL_CALC_ORG): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("HEAT_REL_CALC_ORG")]
    public class DictionaryHeatRelCalcOrgModel : BaseDictionaryModel
    {
        public DictionaryHeatRelCalcOrgModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
