using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// How the border of a UI element is drawn.
	/// </summary>
	public enum MonoUIElementBorderStyle
	{
		Default,
		None,
		Solid,
		Dashed,
		Dotted,
		Raised,
		RaisedSoft,
		FixedSingle,
		Left,
		Right,
		Top,
		Bottom,
	}
}
