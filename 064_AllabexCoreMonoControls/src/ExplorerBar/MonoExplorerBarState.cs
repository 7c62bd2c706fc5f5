/*
 * Two-state value: Collapsed, the zero default, or Expanded.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum MonoExplorerBarState
    {
        Collapsed,
        Expanded
    }
}
