namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Specifies how a regular button tool will appear.
    /// </summary>
	public enum ItemStyle
	{
		/// <summary>
		/// Specifies that the tool(s) will appear as a standard button.
		/// </summary>
		Button = 0,

		/// <summary>
		/// Specifies that the tool(s) will appear as state buttons wherein the tool is toggled between two distinct states.
		/// </summary>
		StateButton = 1,
	}
}
