#region Using directives


#endregion Using directives

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Enumeration of the different types of items displayed at the child level within a Ribbon control 
    /// used for accessibility.
    /// </summary>
    internal enum RibbonAccessibleChildItem
    {
        /// <summary>
        /// Values are implicit, from QAT at 0 to LowerRibbon at 9. Inserting a member shifts the
        /// index of every item after it.
        /// </summary>
        QAT,

        QATQuickCustomizeTool,

        RibbonCaption,

        MinimizeButton,

        MaximizeButton,

        CloseButton,

        RibbonTabItemArea,

        TabItemToolbar,

        /// <summary>
        /// The Application Menu
        /// </summary>
        ApplicationMenu,

        /// <summary>
        /// The NormalRibbon below
        /// </summary>
        LowerRibbon,
    }
}
