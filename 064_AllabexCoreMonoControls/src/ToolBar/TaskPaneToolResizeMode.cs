namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Specifies the behavior for autosizing the tools in a taskpane.
	/// </summary>
	public enum TaskPaneToolResizeMode
	{
		/// <summary>
		/// Tools are auto-sized on their align-with-group dimension only.
		/// </summary>
		Default,

		/// <summary>
		/// Tools are auto-sized on both dimensions.
		/// </summary>
		AutoSizeBothDimensions,

		/// <summary>
		/// Only tools in a taskpane that are aligned with the group are auto-sized. 
		/// </summary>
		AutoSizeNonScrollingDimension,
	}
}
