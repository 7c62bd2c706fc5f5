using System;

namespace Allabex.Core.MonoControls.MonoWinTabs
{
	/// <summary>
	/// Where the close button of the tabs is shown.
	/// </summary>
	public enum TabCloseButtonLocation
	{
		Default,
		None,
		HeaderArea,
		Tab,
		Right,
	}
}
