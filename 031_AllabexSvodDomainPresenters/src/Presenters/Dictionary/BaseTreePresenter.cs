using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainModels.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    /// <summary>
    /// Binds the tree view to the tree model through the shared reference-book template.
    /// </summary>
    public class BaseTreePresenter : BaseDictionaryPresenterTemplate<IBaseTreeView, BaseTreeModel>
    {
        public BaseTreePresenter()
        {
        }
    }
}
