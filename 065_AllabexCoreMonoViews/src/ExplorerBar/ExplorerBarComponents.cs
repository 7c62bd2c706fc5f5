/*
 * Handler for a closed explorer-bar group, plus identifiers for three close-button appearance
 * properties.
 */
using Allabex.Core.MonoControls.ExplorerBar;

namespace Allabex.Core.MonoViews.ExplorerBar
{
	public delegate void GroupClosedEventHandler(object sender, MonoGroupEventArgs e);

	public enum MonoExplorerBarPropertyIds
	{
		CloseButtonAppearance = 0,
		HotTrackCloseButtonAppearance = 1,
		PressedCloseButtonAppearance = 2,
	}

}
