namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Determines wheather alpha blending support should be turned off, performed with precision or performed efficiently.
    /// </summary>
    public enum MonoAlphaBlendMode
    {
        /// <summary>
        /// Alpha blending is disabled
        /// </summary>
        Disabled,

        /// <summary>
        /// Allows alpha blend to be drawn with precision.
        /// </summary>
        Standard,

        /// <summary>
        /// Allows for an efficient way of drawing transparent effects, especiallly noticible in the tabs of the TabbedMdi.
        /// </summary>
        Optimized,
        AlphaAndAdditive,
        Transparent,
        Opaque
    }
}
