using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// The other argument lists the presenters open a runner's presenter with (the outcome as
    /// <c>identifier</c>, the context changes as <c>overrideProperties</c>, the token as
    /// <c>cancellationToken</c>); they open it as <see cref="UiDataRunner{TPresenter}.OpenAndBuildAsync"/> does.
    /// </summary>
    public static class UiDataRunnerExtensions
    {
        /// <summary>
        /// Makes the presenter, opens it in a frame of <paramref name="frameType"/> with the changes of
        /// <paramref name="overrideProperties"/>, <paramref name="viewContextOverride"/> and <paramref name="viewContext"/>
        /// (the last given wins), and builds it for <paramref name="identifier"/>. The runner
        /// makes a new presenter for each call, so the outcome is loaded anew whatever <paramref name="loadMode"/> asks.
        /// </summary>
        public static Task<TPresenter> OpenAndBuildAsync<TPresenter>(this UiDataRunner<TPresenter> runner, DataSource dataSource,
            string dataSourceId = null, IOutcomeIdentifier identifier = null, FrameType frameType = FrameType.Normal,
            ViewContextOverride overrideProperties = null, Action<TPresenter> configure = null, IViewState viewState = null,
            ViewContextOverride viewContextOverride = null, LoadOutcomeMode? loadMode = null, ViewContextOverride viewContext = null,
            CancellationToken cancellationToken = default(CancellationToken)) where TPresenter : class
        {
            var contextOverride = Merge(Merge(overrideProperties, viewContextOverride), viewContext);
            return runner.OpenAndBuildAsync(dataSource, dataSourceId, identifier, frameType, contextOverride, configure, viewState, cancellationToken);
        }

        /// <summary>
        /// Makes the presenter, opens it in a frame of <paramref name="frameType"/> with the changes of
        /// <paramref name="viewContextOverride"/> and builds it for <paramref name="outcomeIdentifier"/>, as
        /// <see cref="UiDataRunner{TPresenter}.OpenAndBuildAsync"/> does.
        /// </summary>
        public static Task<TPresenter> OpenAndBuildAsync<TPresenter>(this UiDataRunner<TPresenter> runner, DataSource dataSource,
            IOutcomeIdentifier outcomeIdentifier, FrameType frameType = FrameType.Normal, ViewContextOverride viewContextOverride = null,
            CancellationToken cancellationToken = default(CancellationToken)) where TPresenter : class
        {
            return runner.OpenAndBuildAsync(dataSource, null, outcomeIdentifier, frameType, viewContextOverride, null, null, cancellationToken);
        }

        /// <summary>
        /// Makes the presenter and opens it in a frame of <paramref name="targetState"/> (no outcome), as
        /// <see cref="UiDataRunner{TPresenter}.OpenAndBuildAsync"/> does.
        /// </summary>
        public static Task<TPresenter> OpenAndBuildAsync<TPresenter>(this UiDataRunner<TPresenter> runner, DataSource dataSource,
            FrameType targetState, CancellationToken cancellationToken = default(CancellationToken)) where TPresenter : class
        {
            return runner.OpenAndBuildAsync(dataSource, null, null, targetState, null, null, null, cancellationToken);
        }

        // the second's values win over the first's
        private static ViewContextOverride Merge(ViewContextOverride first, ViewContextOverride second)
        {
            if (first == null)
                return second;
            if (second == null)
                return first;
            return new ViewContextOverride
            {
                ViewShowMode = second.ViewShowMode ?? first.ViewShowMode,
                HostContainerStyle = second.HostContainerStyle ?? first.HostContainerStyle,
                FrameInfo = second.FrameInfo ?? first.FrameInfo
            };
        }
    }
}
