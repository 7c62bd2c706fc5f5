namespace Allabex.Core.MonoControls.Misc
{
    /// <summary>
    /// Enumeration of the animation speeds.
    /// </summary>
    public enum MonoAnimationSpeed
    {
        /// <summary>
        /// Default.
        /// </summary>
        /// <remarks>
        /// This will inherit the <see cref="MonoAnimationSpeed"/> from the parent object.
        /// </remarks>
        Default,
        /// <summary>
        /// These follow Default, which is zero, so Slow is 1.
        /// </summary>
        Slow,
        Medium,
        Fast,
        UltraFast
    }
}
