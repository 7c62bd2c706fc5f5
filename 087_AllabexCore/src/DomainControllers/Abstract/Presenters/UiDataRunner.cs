using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Opens presenters of one class: makes one (with the factory the container gives), lets the caller
    /// set it up, opens it in a frame of the asked type and builds it for the outcome identifier.
    /// </summary>
    public class UiDataRunner<TPresenter> where TPresenter : class
    {
        private readonly Func<TPresenter> m_presenterFactory;

        public UiDataRunner(Func<TPresenter> presenterFactory)
        {
            m_presenterFactory = presenterFactory;
        }

        public async Task<TPresenter> OpenAndBuildAsync(DataSource dataSource, string dataSourceId = null, IOutcomeIdentifier outcomeIdentifier = null,
            FrameType frameType = FrameType.Normal, ViewContextOverride viewContextOverride = null, Action<TPresenter> configure = null,
            IViewState viewState = null, CancellationToken token = default(CancellationToken))
        {
            TPresenter presenter = m_presenterFactory();
            configure?.Invoke(presenter);
            if (presenter is IAsyncPresenter asyncPresenter)
            {
                var viewContext = new FrameContext(frameType);
                viewContextOverride?.ApplyTo(viewContext);
                await asyncPresenter.OpenAsync(dataSource, viewContext, viewState, token);
                await asyncPresenter.BuildAsync(outcomeIdentifier, viewState, token);
            }
            return presenter;
        }
    }
}
