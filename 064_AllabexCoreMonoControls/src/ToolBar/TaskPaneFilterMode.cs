namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Indicates which tools are included with regard to the task pane.
	/// </summary>
	internal enum TaskPaneFilterMode
	{
		/// <summary>
		/// IgnoreTaskPaneInfo is 0, so an unset filter mode takes it.
		/// </summary>
		IgnoreTaskPaneInfo,
		OnlyIncludeTaskPaneTools,
		OnlyIncludeNonTaskPaneTools,
	}
}
