using System;
using Allabex.Core.Events;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.Views.UI.Abstract
{
    /// <summary>
    /// A view that tells its presenter what happens to it: drawn, opened, activated, closed,
    /// rows selected (<see cref="ViewOutcomeEvent"/>), loaded and closed.
    /// </summary>
    public interface IBaseView : IView
    {
        event ViewEventHandler<IBaseView, ViewEventArgs> ViewOutcomeEvent;

        event EventHandler<DataEventArgs<IBaseView>> ViewLoad;

        event ViewEventHandler<IBaseView, ClosedViewEventArgs2> ViewClosed;

        void Draw(IViewState viewState);
    }
}
