/*
 * Bit flags for control behaviour and painting; each value is a single distinct bit, so styles
 * combine with | and are tested with &.
 */
using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Style bits of a control.
	/// </summary>
	[Flags]
	public enum MonoControlStyles
	{
		ContainerControl = 0x1,
		UserPaint = 0x2,
		FixedWidth = 0x20,
		FixedHeight = 0x40,
		ResizeRedraw = 0x10,
		Selectable = 0x200,
		StandardDoubleClick = 0x1000,
		AllPaintingInWmPaint = 0x2000,
		SupportsTransparentBackColor = 0x800,
		OptimizedDoubleBuffer = 0x20000,
	}
}
