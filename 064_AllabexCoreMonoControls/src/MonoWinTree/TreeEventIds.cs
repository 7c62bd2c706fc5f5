using System;

namespace Allabex.Core.MonoControls.MonoWinTree
{
	/// <summary>
	/// The events of MonoTree, in the order of the event manager slots.
	/// </summary>
	public enum TreeEventIds
	{
		NodeDoubleClick,
		NodeClick,
		NodeActivated,
		BeforeCheck,
		AfterCheck,
		AfterCollapse,
		AfterExpand,
		QueryTooltip,
	}
}
