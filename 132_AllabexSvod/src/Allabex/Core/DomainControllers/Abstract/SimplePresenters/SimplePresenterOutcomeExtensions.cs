using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// A simple presenter seen as the presenters of the older kind see one another: as the one outcome it shows (its model in
    /// its view), opened for an identifier and reloaded.
    /// </summary>
    public static class SimplePresenterOutcomeExtensions
    {
        /// <summary>The outcome the presenter shows (its model in its view); null while its view is not open.</summary>
        public static BaseViewableOutcomeInfo SingleOutcomeInfo<TViewInterface, TModel>(this SimplePresenter<TViewInterface, TModel> presenter)
            where TViewInterface : IView
            where TModel : ISimpleModel
        {
            if (presenter.View == null)
                return null;
            return new BaseViewableOutcomeInfo
            {
                Outcome = presenter.SimpleModel,
                OutcomeIdentifier = presenter.OutcomeIdentifier,
                DataSource = presenter.DataSource,
                View = presenter.View as IBaseView,
                ViewContext = presenter.ViewContext
            };
        }

        /// <summary>Reloads the view of the outcome the presenter shows (<paramref name="outcomeInfo"/>, see <see cref="SingleOutcomeInfo{TViewInterface, TModel}"/>).</summary>
        public static void BeginReloadOutcome<TViewInterface, TModel>(this SimplePresenter<TViewInterface, TModel> presenter, BaseViewableOutcomeInfo outcomeInfo)
            where TViewInterface : IView
            where TModel : ISimpleModel
        {
            presenter.BeginReload();
        }

        /// <summary>Opens the presenter for <paramref name="outcomeIdentifier"/> in <paramref name="viewContext"/> with <paramref name="viewState"/>.</summary>
        public static void BeginOpen<TViewInterface, TModel>(this SimplePresenter<TViewInterface, TModel> presenter, ViewContext viewContext, IViewState viewState,
            IOutcomeIdentifier outcomeIdentifier)
            where TViewInterface : IView
            where TModel : ISimpleModel
        {
            if (viewContext != null)
                presenter.ViewContext = viewContext;
            presenter.Identifier = outcomeIdentifier;
            presenter.BeginOpen(viewState);
        }
    }
}
