namespace Allabex.Core.MonoControls.MonoScrollBar
{
    /// <summary>
    /// Constants for Visual Style;
    /// </summary>
    public enum MonoScrollBarViewStyle
    {
        /// <summary>
        /// Default.
        /// </summary>
        Default,

        /// <summary>
        /// Standard.
        /// </summary>
        Standard,

        /// <summary>
        /// Office2007.
        /// </summary>
        Office2007,

        /// <summary>
        /// Outlook2007.
        /// </summary>
        Outlook2007,

        /// <summary>
        /// WindowsVista.
        /// </summary>
        WindowsVista,

        /// <summary>
        /// ScenicRibbon.
        /// </summary>
        ScenicRibbon,

        /// <summary>
        /// Office2010.
        /// </summary>
        Office2010
    }
}
