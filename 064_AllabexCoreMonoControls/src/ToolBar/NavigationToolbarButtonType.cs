namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies the type of navigation toolbar button.
	/// </summary>
	public enum NavigationToolbarButtonType
	{
		/// <summary> 
		/// Specifies that the button will navigate to the previous item(s) in the history.
		/// </summary>
		Back = 0, 

		/// <summary>
		/// Specifies that the button will navigate to the next item(s) in the history.
		/// </summary>
		Forward = 1,

		/// <summary>
		/// Specifies that the button will navigate to the current item in the history.
		/// </summary>
		RecentHistory = 2,
	}
}
