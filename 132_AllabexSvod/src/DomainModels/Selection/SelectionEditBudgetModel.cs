using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The budgets a selection is narrowed to, as the selection's editor picks them (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class SelectionEditBudgetModel : BaseDictionaryModel
    {
        public SelectionEditBudgetModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
