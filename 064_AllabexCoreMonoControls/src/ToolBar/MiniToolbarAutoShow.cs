namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Determines when to display the mini toolbar within the toolbars manager.
	/// </summary>
	public enum MiniToolbarAutoShow
	{
		/// <summary>
		/// Specifies that the mini toolbar should never be shown.
		/// </summary>
		Never = 0,

		/// <summary>
		/// Specifies that the mini toolbar will be shown when the context menu is shown via a right mouse click.
		/// </summary>
		OnContextMenuClick = 1,
	}
}
