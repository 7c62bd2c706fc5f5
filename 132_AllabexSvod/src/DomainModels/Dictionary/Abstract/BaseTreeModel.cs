using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Abstract
{
    /// <summary>
    /// A dictionary shown as a tree (the entity it is opened with): the records of the base
    /// dictionary list, their parent links drawn by the tree view.
    /// </summary>
    public class BaseTreeModel : BaseDictionaryModel
    {
        public BaseTreeModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
