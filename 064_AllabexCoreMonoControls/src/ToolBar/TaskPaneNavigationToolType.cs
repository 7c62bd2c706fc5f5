namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Indicates how the tool used to navigation within the TaskPane should appear.
	/// </summary>
	internal enum TaskPaneNavigationToolType
	{
		/// <summary>
		/// Home is 0, the value an unset field holds.
		/// </summary>
		Home,
		Back,
		Forward,
	}
}
