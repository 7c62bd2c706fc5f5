using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// An asynchronous presenter the screens have resolved, opened and built the way its runner (<see cref="UiDataRunner{TPresenter}"/>) does.
    /// </summary>
    public static class AsyncPresenterOpenExtensions
    {
        /// <summary>
        /// Opens the presenter on its data source in a frame of its own and builds it; a presenter already opened (its view
        /// context set: <see cref="PresenterProvider.ResolvePresenterAsync{T}"/> opens and builds the one it resolves) is left as it is.
        /// </summary>
        public static async Task OpenAndBuildAsync(this IAsyncPresenter presenter, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (presenter.ViewContext != null)
                return;
            await presenter.OpenAsync(presenter.DataSource, new FrameContext(FrameType.Normal), null, cancellationToken);
            await presenter.BuildAsync(null, null, cancellationToken);
        }
    }
}
