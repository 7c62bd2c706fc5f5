using System;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Specifies when a tool should display images, text or both.
    /// </summary>
    public enum ToolDisplayStyle
    {
        /// <summary>
        /// Specifies that the display style of the toolbar hosting the tool is used.
        /// </summary>
        Default,

        /// <summary>
        /// Specifies that the preferred display style for the particular tool type is used.
        /// </summary>
        DefaultForToolType,

        /// <summary>
        /// Specifies that text is always displayed.
        /// </summary>
        TextOnlyAlways,

        /// <summary>
        /// Specifies that text is always displayed in menus.
        /// </summary>
        TextOnlyInMenus,

        /// <summary>
        /// Specifes that both text and an image are displayed.
        /// </summary>
        ImageAndText,

        /// <summary>
        /// Specifies that only an image is displayed for tools on a toolbar. 
        /// Otherwise, text is shown.
        /// </summary>
        ImageOnlyOnToolbars,
        TextOnly,

        /// <summary>
        /// Specifies that only an image is displayed.
        /// </summary>
        ImageOnly,

        /// <summary>
        /// Specifies that only an image is displayed for tools in a menu.
        /// Otherwise, text is shown.
        /// </summary>
        ImageOnlyOnMenus,

        /// <summary>
        /// Specifies that only text is displayed for tools in a menu.
        /// </summary>
        TextOnlyOnMenus
    }

    /// <summary> 
    /// Action indicator passed through ToolDragEventArgs.
    /// </summary>
    public enum ToolDragAction
    {
        /// <summary>
        /// Move is 0, so an unset drag action reads as Move.
        /// </summary>
        Move,

        Copy,

        Remove,
    }

    /// <summary>
    /// The enum is backed by byte, so it holds only 0 to 255 and each field of it takes one byte. A
    /// larger int cast to it is truncated.
    /// </summary>
    internal enum ToolOwnerType : byte
    {
        /// <summary>
        /// A none value which can be used internally.
        /// </summary>
        None,

        ApplicationMenuFooterToolbar,

        ApplicationMenuLeftArea,

        ApplicationMenuRightArea,

        MiniToolbar,

        NavigationToolbar,

        PopupMenu,

        QuickAccessToolbar,

        RibbonGroup,

        RibbonTabItemToolbar,

        Toolbar,

        ToolbarsManager,
    }

    /// <summary>
    /// Resize Edges for tools that support resizing.
    /// </summary>
    [FlagsAttribute]
    internal enum ToolResizeEdges
    {
        /// <summary>
        /// Each edge has its own bit, so edges combine: Top | Left is 0x5 and Bottom | Right is
        /// 0xA. Undefined is 0, and ANDing with it always yields 0, so test it with equality
        /// instead.
        /// </summary>
        Undefined = 0, // nothing specified
        Top = 0x1, // top edge
        Bottom = 0x2, // bottom edge
        Left = 0x4, // left edge
        Right = 0x8, // right edge
    }

    /// <summary>
    /// Enum used to control how ToolTips are displayed for tools.
    /// </summary>
    public enum ToolTipDisplayStyle
    {
        /// <summary>
        /// Formatted is first and therefore 0, the value an unset field holds.
        /// </summary>
        Formatted,
        Standard,
        None,
    }
}
