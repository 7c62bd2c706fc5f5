using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// Picks through a simple presenter its parent (the presenter that takes the picked values) opens.
    /// </summary>
    public static class SimplePresenterSelectExtensions
    {
        /// <summary>
        /// Opens the presenter with <paramref name="viewState"/> to pick values for the relation of <paramref name="modifyingContext"/>;
        /// the context goes with a select state (<see cref="SelectFindContext.Tag"/>), for the picked values to come back with it, as
        /// <see cref="Allabex.Core.DomainControllers.Abstract.Select.UiDataRunnerSelectExtensions.SelectAsync{TPresenter}"/> does.
        /// </summary>
        public static void BeginSelect<TViewInterface, TModel>(this SimplePresenter<TViewInterface, TModel> presenter, BaseSelectModifyingContext modifyingContext,
            IViewState viewState)
            where TViewInterface : IView
            where TModel : ISimpleModel
        {
            presenter.RelationID = modifyingContext.RelationID;
            if (viewState is SelectViewState selectViewState && selectViewState.FindContext != null)
                selectViewState.FindContext.Tag = modifyingContext;
            presenter.BeginOpen(viewState);
        }
    }
}
