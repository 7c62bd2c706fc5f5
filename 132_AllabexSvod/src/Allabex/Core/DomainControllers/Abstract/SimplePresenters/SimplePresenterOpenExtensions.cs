using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// A simple presenter the screens and tasks have resolved (<see cref="Allabex.Core.DomainControllers.Abstract.Presenters.PresenterProvider.ResolvePresenterAsync{T}"/>
    /// opens only the asynchronous ones) opened the way of the asynchronous presenters.
    /// </summary>
    public static class SimplePresenterOpenExtensions
    {
        /// <summary>
        /// Starts opening the presenter, its view context first changed by the override given (the callers name it
        /// <paramref name="viewContext"/> or <paramref name="contextOverride"/>, their token <paramref name="token"/> or
        /// <paramref name="cancellationToken"/>); the task ends once the opening has started, the host building the view.
        /// </summary>
        public static Task OpenAndBuildAsync<TViewInterface, TModel>(this SimplePresenter<TViewInterface, TModel> presenter,
            ViewContextOverride viewContext = null, CancellationToken token = default(CancellationToken),
            ViewContextOverride contextOverride = null, CancellationToken cancellationToken = default(CancellationToken))
            where TViewInterface : IView
            where TModel : ISimpleModel
        {
            token.ThrowIfCancellationRequested();
            cancellationToken.ThrowIfCancellationRequested();
            if (presenter.ViewContext != null)
            {
                viewContext?.ApplyTo(presenter.ViewContext);
                contextOverride?.ApplyTo(presenter.ViewContext);
            }
            presenter.BeginOpen();
            return Task.CompletedTask;
        }

        /// <summary>Starts opening the presenter in <paramref name="viewContext"/> (null: its own).</summary>
        public static void BeginOpen<TViewInterface, TModel>(this SimplePresenter<TViewInterface, TModel> presenter, ViewContext viewContext)
            where TViewInterface : IView
            where TModel : ISimpleModel
        {
            if (viewContext != null)
                presenter.ViewContext = viewContext;
            presenter.BeginOpen();
        }

        /// <summary>
        /// Reloads the presenter's view, its view context first changed by <paramref name="viewContextOverride"/> (null: kept);
        /// the task ends when the reload is over.
        /// </summary>
        public static Task ReloadAsync<TViewInterface, TModel>(this SimplePresenter<TViewInterface, TModel> presenter,
            ViewContextOverride viewContextOverride = null, CancellationToken cancellationToken = default(CancellationToken))
            where TViewInterface : IView
            where TModel : ISimpleModel
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (viewContextOverride != null && presenter.ViewContext != null)
                viewContextOverride.ApplyTo(presenter.ViewContext);
            var reloaded = presenter.BeginReload();
            return Task.Run(() => { reloaded.WaitOne(); }, cancellationToken);
        }
    }
}
