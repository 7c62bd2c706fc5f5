using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// The state the selection result view opens with.
    /// </summary>
    public class SelectionResultViewState : IViewState
    {
        public bool OpenInExcel { get; set; }
    }
}
