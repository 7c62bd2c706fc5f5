namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Specifies the style of the toolbar's grab handle.
    /// </summary>
    public enum GrabHandleStyle
	{
        /// <summary>
        /// Inherit from parent. Grab band style on a toolbar is the same as the one used for the toolbars manager.
        /// </summary>
        Default = 0,

		/// <summary>
		/// Specifies that no grab handle will be displayed for the toolbar.
		/// </summary>
		None = 1,

		/// <summary>
		/// Specifies a smooth, rounded style grab ridge similar to the one used in Microsoft Office XP.
		/// </summary>
		OfficeXP = 2,

		/// <summary>
		/// Specifies a bumpy, rounded style grab ridge similar to the one used in Microsoft Office 2000.
		/// </summary>
		Office2000 = 3,

		/// <summary>
		/// Specifies a bumpy, Office 2003 style.
		/// </summary>
		Office2003 = 4,

		/// <summary>
		/// Specifies that a grab bar will be displayed with no grip.
		/// </summary>
		NoGlyph = 5,
	}
}
