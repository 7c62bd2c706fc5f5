/*
 * Bit flags for button state. Normal is 0, and HotTracked | Pressed gives 3.
 */
using System;

namespace Allabex.Core.MonoControls.Misc
{
	[Flags()]
	public enum MonoButtonUIState
	{
        Normal = 0,
        HotTracked = 0x00000001,
        Pressed = 0x00000002
	}
}
