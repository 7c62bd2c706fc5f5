using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// An async presenter with a view only: it is opened with a view state (it hooks the view's events,
    /// draws and shows the view) and closed (it closes the view and unhooks its events).
    /// </summary>
    public abstract class BasePresenter<TView> : IAsyncPresenter
        where TView : IView
    {
        protected BasePresenter(BasePresenterDeps<TView> deps)
        {
            View = deps.View;
            PresenterOpener = deps.PresenterOpener;
            PresenterExtender = deps.PresenterExtender;
        }

        public TView View { get; }

        IView IPresenter.View => View;

        IBaseModel IPresenter.Model => GetModel();

        /// <summary>
        /// Where and how the view is shown; the host sets it before it opens the presenter.
        /// </summary>
        public ViewContext ViewContext { get; set; }

        public virtual DataSource DataSource { get; set; }

        protected IPresenterOpener PresenterOpener { get; }

        protected IPresenterExtender PresenterExtender { get; }

        protected virtual IBaseModel GetModel()
        {
            return null;
        }

        /// <summary>
        /// Opens the presenter: hooks the view's events, gives it its context, draws it with
        /// <paramref name="viewState"/> and shows it.
        /// </summary>
        public virtual Task OnOpened(IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            View.ViewContext = ViewContext;
            SubscribeToViewEvents();
            View.LoadView(viewState);
            View.ShowView(viewState);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the presenter on <paramref name="dataSource"/> in <paramref name="viewContext"/>.
        /// </summary>
        public Task OpenAsync(DataSource dataSource, ViewContext viewContext, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            DataSource = dataSource;
            ViewContext = viewContext;
            return OnOpened(viewState, cancellationToken);
        }

        /// <summary>
        /// Loads what the presenter shows (a presenter with a view only has nothing to load).
        /// </summary>
        public virtual Task BuildAsync(IOutcomeIdentifier outcomeIdentifier, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Closes the view and then the presenter.
        /// </summary>
        public async Task CloseAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            View.CloseView();
            await OnClosed(cancellationToken);
        }

        protected virtual Task OnClosed(CancellationToken cancellationToken)
        {
            UnsubscribeFromViewEvents();
            return Task.CompletedTask;
        }

        protected virtual void SubscribeToViewEvents()
        {
        }

        protected virtual void UnsubscribeFromViewEvents()
        {
        }
    }
}
