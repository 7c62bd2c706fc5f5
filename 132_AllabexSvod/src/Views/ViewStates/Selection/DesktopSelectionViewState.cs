using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// The state the desktop selection view opens with.
    /// </summary>
    public class DesktopSelectionViewState : IViewState
    {
        public object ReportFilterSettings { get; set; }
    }
}
