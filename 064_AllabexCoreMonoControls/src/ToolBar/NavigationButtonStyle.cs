namespace Allabex.Core.MonoControls.ToolBar
{
using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Determines which type of navigation will be used for the back and forward buttons.
	/// </summary>
	public enum NavigationButtonStyle
	{
		/// <summary>
		/// Default style setting is to display no back/forward buttons.
		/// </summary>
		Default = 0,

		/// <summary>
		/// Specifies that back/forward buttons will not be displayed
		/// </summary>
		None = 1,

		/// <summary>
		/// Specifies to display visual navigation buttons that records navigation linearly, similar to how an IE back/forward dropdown buttons operates.
		/// </summary>
		Linear = 2,

		/// <summary>
		/// Specifies history-based back and forward buttons, similar to how a VS.Net 2003 back/forward dropdown buttons operates.
		/// </summary>
		History = 3,
	}
}
