/*
 * Two-state expanded value for the navigation pane. Collapsed is the zero default.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum NavigationPaneExpandedState
    {
        Collapsed,
        Expanded
    }
}
