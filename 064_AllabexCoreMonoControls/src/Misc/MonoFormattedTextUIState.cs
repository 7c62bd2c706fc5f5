/*
 * Bit flags for formatted text UI state. Normal is 0 and HotTracked is 1.
 */
using System;

namespace Allabex.Core.MonoControls.Misc
{
	[Flags()]
	public enum MonoFormattedTextUIState
	{
		Normal = 0,
		HotTracked = 0x00000001
	}
}
