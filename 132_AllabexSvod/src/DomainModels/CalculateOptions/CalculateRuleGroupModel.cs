using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.CalculateOptions
{
    /// <summary>
    /// The model of the list of the groups of calculation rules: the records of its entity.
    /// </summary>
    public class CalculateRuleGroupModel : BaseDictionaryModel
    {
        public CalculateRuleGroupModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
