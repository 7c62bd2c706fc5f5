using Allabex.Core.DomainModels;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view has been shown with the state <see cref="ViewState"/>.
    /// </summary>
    public class OpenedViewEventArgs : ViewEventArgs
    {
        public OpenedViewEventArgs(IOutcomeInfo outcomeInfo, IViewState viewState)
            : base(outcomeInfo)
        {
            ViewState = viewState;
        }

        public IViewState ViewState { get; private set; }
    }
}
