using System;

namespace Allabex.Core.MonoControls.MonoWinTabs
{
	/// <summary>
	/// The scroll buttons shown next to the tabs.
	/// </summary>
	[Flags]
	public enum MonoScrollButtonTypes
	{
		None = 0,
		NextPrevious = 0x1,
		NextPagePreviousPage = 0x2,
		FirstLast = 0x4,
		Thumb = 0x8,
		Default = 0x10,
	}
}
