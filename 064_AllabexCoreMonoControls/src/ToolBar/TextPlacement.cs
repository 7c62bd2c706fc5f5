namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Indicates the relative placement of the text relative to the image within an item
    /// that contains both text and image as the display style.
    /// </summary>
    public enum TextPlacement
    {
        /// <summary>
        /// The setting from the container will be used.
        /// </summary>
        Default,

        /// <summary>
        /// The Text is placed horizontally centered and immediately above the image.
        /// </summary>
        AboveImage,

        /// <summary>
        /// The Text is placed horizontally centered, and immediately below the image.
        /// </summary>
        BelowImage,

        /// <summary>
        /// The text is placed vertically centered with its right side at the left of the image.
        /// </summary>
        LeftOfImage,

        /// <summary>
        /// The text is placed vertically centered with its left side and the right of the image.
        /// </summary>
        RightOfImage,
    }
}
