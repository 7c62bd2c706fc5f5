using System;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Enumeration in which each bit specifies runtime
    /// customization options. Any combination of the options 
    /// can be used in a bit-wise fashion.
    /// </summary>
    [Flags]
    public enum RuntimeCustomizationOptions
    {
        /// <summary>
        /// No rutime-customization options selected
        /// </summary>
        None = 0x00,

        /// <summary>
        /// User will be able to get customization dialog
        /// via keyboard and dialog invocation with right-click
        /// on toolbar.
        /// </summary>
        AllowCustomizeDialog = 0x01,

        /// <summary>
        /// User will be able to move/copy an item by holding
        /// Alt key down and then dragging item with mouse.
        /// </summary>
        AllowAltClickToolDragging = 0x02,

        /// <summary>
        /// User will be able to set locking for toolbars.
        /// </summary>
        AllowToolbarLocking = 0x04,

        /// <summary>
        /// User will be able to edit images of items with images.
        /// </summary>
        AllowImageEditing = 0x08,

        /// <summary>
        /// Enables everything.
        /// </summary>
        All = -1,
    }
}
