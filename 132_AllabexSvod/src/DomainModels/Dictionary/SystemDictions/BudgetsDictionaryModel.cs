using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the budgets (entity DICTIONARY_BUDG): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_BUDG")]
    public class BudgetsDictionaryModel : BaseDictionaryModel
    {
        public BudgetsDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
