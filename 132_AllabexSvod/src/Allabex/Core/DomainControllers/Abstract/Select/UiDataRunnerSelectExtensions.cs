using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Abstract.Select
{
    /// <summary>
    /// Picks through the presenters a <see cref="UiDataRunner{TPresenter}"/> opens.
    /// </summary>
    public static class UiDataRunnerSelectExtensions
    {
        /// <summary>
        /// Opens a presenter of the runner's class to pick values for the relation of <paramref name="modifyingContext"/>
        /// (<see cref="UiDataRunner{TPresenter}.OpenAndBuildAsync"/>); the context goes with the select state
        /// (<see cref="SelectFindContext.Tag"/>), for the picked values to come back with it.
        /// </summary>
        public static Task<TPresenter> SelectAsync<TPresenter>(this UiDataRunner<TPresenter> runner, BaseSelectModifyingContext modifyingContext,
            DataSource dataSource, string dataSourceId = null, IOutcomeIdentifier outcome = null, FrameType frameType = FrameType.Normal,
            ViewContextOverride viewContextOverride = null, Action<TPresenter> configure = null, IViewState viewState = null,
            CancellationToken token = default(CancellationToken))
            where TPresenter : class
        {
            if (viewState is SelectViewState selectViewState && selectViewState.FindContext != null)
                selectViewState.FindContext.Tag = modifyingContext;
            return runner.OpenAndBuildAsync(dataSource, dataSourceId, outcome, frameType, viewContextOverride, configure, viewState, token);
        }
    }
}
