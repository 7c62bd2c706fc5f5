namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// An enumeration of values for what to do with an item if it doesn't fit when a menu or popup menu is vertical.
    /// </summary>
    public enum VerticalDisplayStyle
    {
        /// <summary>
        /// Arrow buttons are displayed for scrolling.
        /// </summary>
        ShowAsButton,

        /// <summary>
        /// Hide is 1. ShowAsButton, being 0, is what an unset field holds.
        /// </summary>
        Hide,
    }
}
