namespace Allabex.Core.MonoControls.MonoWinTree
{
	/// <summary>
	/// When a node shows the indicator that it can be expanded.
	/// </summary>
	public enum ShowExpansionIndicator
	{
		Default,
		Always,
		Never,
		/// <summary>
		/// Only when the node has child nodes at the time it is shown.
		/// </summary>
		CheckOnDisplay,
		CheckOnExpand,
	}
}
