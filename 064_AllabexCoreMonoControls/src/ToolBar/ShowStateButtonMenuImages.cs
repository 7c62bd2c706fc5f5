namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// An enumeration for indicating how selection is indicated on menu's with state button tools.
    /// </summary>
    public enum StateButtonMenuDisplayStyle
    {
        /// <summary>
        /// DisplayToolImage is 0, so it is what an unassigned field of this type holds.
        /// </summary>
        DisplayToolImage,
        DisplayCheckmark,
    }

    /// <summary>
    /// An enumeration for indicating how a state button tool shows his state when it is displayed on the toolbar.
    /// </summary>
    public enum StateButtonToolbarDisplayStyle
    {
        Button,
        Glyph,
    }
}
