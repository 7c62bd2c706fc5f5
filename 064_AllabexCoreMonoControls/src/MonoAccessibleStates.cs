using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Accessibility states of an element.
	/// </summary>
	[Flags]
	public enum MonoAccessibleStates
	{
		None = 0,
		Selected = 0x2,
		Focused = 0x4,
		Unavailable = 0x1,
		HotTracked = 0x80,
		Invisible = 0x8000,
		Offscreen = 0x10000,
		Focusable = 0x100000,
		Selectable = 0x200000,
		Default = 0x100,
	}
}
