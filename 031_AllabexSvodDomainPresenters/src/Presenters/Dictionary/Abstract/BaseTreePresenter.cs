/*
 * Closes the generic dictionary presenter template over the tree view interface and tree model.
 */
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract {
    public class BaseTreePresenter : BaseDictionaryPresenterTemplate<IBaseTreeView, BaseTreeModel> {
        /// <summary>
        /// Empty public constructor, so the presenter can be created without arguments.
        /// </summary>
        public BaseTreePresenter() {
        }
    }
}
