namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Specifies where the platform defined 'Windows' command is displayed.
    /// </summary>
    public enum MdiWindowListCommandDisplayStyle
	{
		/// <summary>
		/// Specifies that the platform defined 'Windows' command should not be displayed on the menu.
		/// </summary>
		Hide = 0,

		/// <summary>
		/// Specifies that the platform defined 'Windows' command should be displayed on the menu.
		/// </summary>
		DisplayOnMenu = 1,

		/// <summary>
		/// Specifies that the platform defined 'Windows' command should be displayed on a dialog box.
		/// </summary>
		DisplayOnDialog = 2,

		/// <summary>
		/// Specifies that the platform defined 'Windows' command should be displayed on both a menu and a dialog box.
		/// </summary>
		DisplayOnMenuAndDialog = 3,
	}
}
