namespace Allabex.Core.MonoControls.Mdi
{
    /// <summary>
    /// Enumeration of possible text orientation.
    /// </summary>
    /// <remarks>
    /// This enum is used to specify how the text will be written within the tab.
    /// </remarks>
    public enum MonoTextOrientation
    {
        /// <summary>
        /// Inherit.
        /// </summary>
        /// <remarks>
        /// Inherit the orientation from the parent object.
        /// </remarks>
        Default,

        /// <summary>
        /// The Plus values rotate by 90, 180 or 270 degrees, either from horizontal or from the
        /// inherited Default orientation.
        /// </summary>
        Horizontal,
        HorizontalPlus90,
        HorizontalPlus180,
        HorizontalPlus270,
        DefaultPlus90,
        DefaultPlus180,
        DefaultPlus270
    }
}
