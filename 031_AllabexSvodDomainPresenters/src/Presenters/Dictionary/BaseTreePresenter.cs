/*
 * Specializes the generic dictionary presenter template for the tree view interface and tree
 * model, adding no members of its own.
 */
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class BaseTreePresenter : BaseDictionaryPresenterTemplate<IBaseTreeView, BaseTreeModel>
    {
        /// <summary>
        /// Only runs the base template's parameterless constructor.
        /// </summary>
        public BaseTreePresenter()
        {
        }
    }
}
