namespace Allabex.Core.MonoControls.Misc
{
    /// <summary>
    /// Enumeration of alert styles for multiple windows.
    /// </summary>
    public enum MonoMultipleWindowDisplayStyle
    {
        /// <summary>
        /// Standard style.
        /// </summary>
        Default,

        /// <summary>
        /// The alerts are cascaded.
        /// </summary>
        None,

        /// <summary>
        /// The alerts are tiled vertically and horizontally depending on the available space.
        /// </summary>
        Tiled,

        /// <summary>
        /// The alerts are overlapped by each other.
        /// </summary>
        Overlapped
    }
}
