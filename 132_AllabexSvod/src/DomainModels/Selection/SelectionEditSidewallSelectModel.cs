using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The sidewall rows a selection is narrowed to, as the selection's editor picks them (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class SelectionEditSidewallSelectModel : BaseDictionaryModel
    {
        public SelectionEditSidewallSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
