namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

	/// <summary>
	/// Specifies the direction of navigation on the menu item buttons.
	/// </summary>
	internal enum NavigationToolbarMenuItemType
	{
		/// <summary>
		/// Specifies that the item button will navigate backward in the history.
		/// </summary>
		Back = 0, 

		/// <summary>
		/// Specifies that the item button has no direction and is of current isntance.
		/// </summary>
		Current = 1,

		/// <summary>
		/// Specifies that the item button will navigate forward in the history.
		/// </summary>
		Forward = 2,
	}
}
