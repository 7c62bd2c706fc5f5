namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Specifies the orientation of a tool that can display multiple items.
	/// </summary>
	public enum ToolOrientation
	{
		/// <summary>
		/// Specifies the orientation should be based on the tool being in a menu or not.
		/// </summary>
		Default,

		/// <summary>
		/// Specifies the orientation should be based on the containing toolbar.
		/// </summary>
		BaseOnToolbarOrientation,

		/// <summary>
		/// Specifies the tool should act as a horizontal tool.
		/// </summary>
		Horizontal,

		/// <summary>
		/// Specifies the tool should act as a vertical tool.
		/// </summary>
		Vertical,
	}
}
