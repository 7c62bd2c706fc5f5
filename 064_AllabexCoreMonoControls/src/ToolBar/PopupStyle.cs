namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Specifies how a popup behaves.
    /// </summary>
    public enum PopupStyle
	{
		/// <summary>
		/// Specifies that the popup will adopt the default behavior refering to its parent tool or toolbar.
		/// </summary>
		Default = 0, 

		/// <summary>
		/// Specifies that the popup will act like a menu.
		/// </summary>
		Menu = 1,

		/// <summary>
		/// Specifies that the popup will act like a toolbar.
		/// </summary>
		Toolbar = 2,
	}
}
