using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the selection list view opens with.
    /// </summary>
    public class SelectionListViewState : IViewState
    {
        public bool IsRpn { get; set; }
    }
}
