using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Accessibility role of an element.
	/// </summary>
	public enum MonoAccessibleRole
	{
		None = 0,
		Text = 42,
		PushButton = 43,
		List = 33,
		ListItem = 34,
		SpinButton = 52,
		ButtonDropDown = 56,
	}
}
