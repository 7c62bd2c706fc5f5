namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Alpha mode; only UseAlphaLevel reads a separate alpha level value.
    /// </summary>
    public enum MonoAlpha
    {
        /// <summary>
        /// No changes made to this control properties.
        /// </summary>
        Default,

        /// <summary>
        /// Use the AlphaLevel property while drawing
        /// </summary>
        UseAlphaLevel,

        /// <summary>
        /// 100% visible
        /// </summary>
        Opaque,

        /// <summary>
        /// 100% see through
        /// </summary>
        Transparent
    }
}
