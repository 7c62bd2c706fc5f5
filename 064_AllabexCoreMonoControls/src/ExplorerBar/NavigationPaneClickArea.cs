/*
 * Names navigation pane click areas. None is the zero value, beside the header, group and overflow
 * areas.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
	public enum NavigationPaneClickArea
	{
		None,
        NavigationPaneHeader,
        GroupHeader,
        GroupItemArea,
        OverflowButton
	}
}
