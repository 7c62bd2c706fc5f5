/*
 * Declares the handler types of the tree's node events.
 */
namespace Allabex.Core.MonoControls.MonoWinTree
{
	public delegate void NodeDoubleClickEventHandler(object sender, NodeEventArgs e);
	public delegate void NodeActivatedEventHandler(object sender, NodeEventArgs e);
	public delegate void NodeCollapsedEventHandler(object sender, NodeEventArgs e);
	public delegate void NodeExpandedEventHandler(object sender, NodeEventArgs e);
	public delegate void AfterNodeCheckEventHandler(object sender, NodeEventArgs e);
	/// <summary>
	/// Five of these handlers share NodeEventArgs; the before-check and tooltip handlers take their
	/// own argument types.
	/// </summary>
	public delegate void BeforeNodeCheckEventHandler(object sender, BeforeCheckEventArgs e);
	public delegate void QueryTooltipEventHandler(object sender, QueryTooltipEventArgs e);
}
