using System;

namespace Allabex.Core.MonoControls.MonoWinTree
{
	/// <summary>
	/// How a tree node is shown: CheckBox adds a check box in front of the text.
	/// </summary>
	public enum NodeStyle
	{
		Default,
		CheckBox,
		Office2007Bar,
	}
}
