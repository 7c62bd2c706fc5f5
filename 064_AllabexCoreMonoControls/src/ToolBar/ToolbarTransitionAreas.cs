namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// The Transition areas that are allowed during the animation process.
	/// This enum is a [Flags] enum, and can be combined using the bitwise operectors.
	/// </summary>
	[System.Flags]
	public enum ToolbarTransitionAreas
	{
		/// <summary>
		/// Specifies that the default transitions are used.
		/// </summary>
		Default = 0x0001,

		/// <summary>
		/// Specifies that no transition areas are used.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Specifies that the transitions should be applied to gallery items.
		/// </summary>
		GalleryItems = 0x0002,

		/// <summary>
		/// Specifies that the transitions should be applied to menu items.
		/// </summary>
		MenuItems = 0x0004,

		/// <summary>
		/// Specifies that the transitions should be applied to ribbons.
		/// </summary>
		Ribbon = 0x0008,

		/// <summary>
		/// Specifies that the transitions should be applied to ribbon tools.
		/// </summary>
		RibbonTools = 0x0010,

		/// <summary>
		/// Specifies that the transitions should be applied to toolbar tools.
		/// </summary>
		ToolbarTools = 0x0020,

		/// <summary>
		/// Specifies that transitions should be applied to the tools hosted by the main menu bar.
		/// </summary>
		MainMenuTools = 0x0040,

		/// <summary>
		/// Specifies that transitions should be applied to all areas.
		/// </summary>
		All = ~0x0000,
	}
}
