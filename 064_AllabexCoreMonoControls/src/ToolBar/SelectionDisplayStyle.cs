namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Determines how selections are displayed on tools.
    /// </summary>
    public enum SelectionDisplayStyle
    {
        /// <summary>
        /// The <see cref="SelectionDisplayStyle"/> of the containing toolbar is displayed.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Tools are never displayed as selected.
        /// </summary>
        None = 1,

        /// <summary>
        /// Tools display the image portion they select only.
        /// </summary>
        HighlightImageOnly = 2,

        /// <summary>
        /// Tools display hot tracked appeance from edge to edge when they are selected.
        /// </summary>
        HighlightEntireItem = 3,
    }
}
