namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Specifies how the tools of a ribbon group
    /// will be aligned.
    /// </summary>
    public enum RibbonGroupLayoutAlignment
    {
        /// <summary>
        /// Default is first and therefore 0, the value an unassigned field of this type holds.
        /// </summary>
        Default,
        Near,
        Center,
        Far,
    }

    /// <summary>
    /// Indicates how to layout multiple tools within a ribbon group.
    /// </summary>
    public enum RibbonGroupToolLayoutDirection
    {
        /// <summary>
        /// Vertical is first, so it is 0 and what an unset field holds. Horizontal is 1.
        /// </summary>
        Vertical,
        Horizontal,
    }

    /// <summary>
    /// Specifies how a tool will be sized within a RibbonGroup
    /// </summary>
    public enum RibbonToolSize
    {
        /// <summary>
        /// The tool will be sized based on it's toolbar settings, and 
        /// it's containing ribbon group.
        /// </summary>
        Default,

        /// <summary>
        /// The tool will be sized to show only an image.
        /// </summary>
        ImageOnly,

        /// <summary>
        /// The tool will show text and an image.
        /// </summary>
        Normal,

        /// <summary>
        /// The tool will show text and an image larger than normal.
        /// </summary>
        Large,
    }
}
