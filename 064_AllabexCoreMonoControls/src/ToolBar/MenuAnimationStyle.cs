namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;
    using System;

    /// <summary>
    /// Specifies the animation used when menus are displayed.
    /// </summary>
    public enum MenuAnimationStyle
	{
		/// <summary>
		/// Specifies that no animation be used when displaying menus.
		/// </summary>
		None = 0,

		/// <summary>
		/// Specifies that a random animation should be used when the menus are displayed (ignored for nested menus).
		/// </summary>
		Random = 1,

		/// <summary>
		/// Specifies that an unfold animation should be used when the menus are diplayed (ignored for nested menus).
		/// </summary>
		Unfold = 2,

		/// <summary>
		/// Specifies that a slide animation should be used when the menus are displayed (ignored for nested menus).
		/// </summary>
		Slide = 3,

		/// <summary>
		/// Specifies that a fade animation should be used when the menus are diplayed (ignored for nested menus).
		/// </summary>
		Fade = 4,
	}
}
