using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the types of budgets (entity DICTIONARY_BUDG_TYPE): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_BUDG_TYPE")]
    public class BudgetTypesDictionaryModel : BaseDictionaryModel
    {
        public BudgetTypesDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
