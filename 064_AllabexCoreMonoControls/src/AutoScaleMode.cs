namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Provides support for changing the automatic resizing capabilities of a container control and the controls it contains.
    /// </summary>
    public enum AutoScaleMode
    {
        /// <summary>
        /// No automatic resizing is performed.
        /// </summary>
        None,

        /// <summary>
        /// The container control and all of the controls it contains will resize automatically so that the text within those controls fits within their height and width.
        /// </summary>
        Font,

        /// <summary>
        /// The container control and all of the controls it contains will resize automatically to fit a dpi that is different than the current system dpi.
        /// </summary>
        Dpi,

        /// <summary>
        /// The control will inherit the AutoScaleMode set by the parent control. If this control does not have a parent control the default for the AutoScaleMode is used. (This applicable only to top level forms. )
        /// </summary>
        Inherit
    }
}
