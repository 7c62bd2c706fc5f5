/*
 * Generic tree presenter template for dictionaries that hands its LoadDataProxy to
 * BaseDictionaryPresenterTemplate and adds no behaviour of its own, so all it does comes from that
 * base.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using System.Collections.Generic;
using Allabex.Core.DomainModels.Storage;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Interfaces.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract
{
    /// <summary>
    /// The type parameters are constrained to the tree view and tree model, and the class is also
    /// exposed through IBaseTreePresenter.
    /// </summary>
    public class BaseTreePresenterTemplate<TViewInterface, TModel> : BaseDictionaryPresenterTemplate<IBaseTreeView, BaseTreeModel>, IBaseTreePresenter
        where TViewInterface : IBaseTreeView
        where TModel : BaseTreeModel
    {
        /// <param name="loadDataProxy">Прокси</param>
        public BaseTreePresenterTemplate(LoadDataProxy loadDataProxy) : base(loadDataProxy)
        {
        }
    }
}
