/*
 * Bit flags for a popup item; Normal is zero and means no flag is set, while the others combine,
 * e.g. Selected | NavigationMenuItem = 0x0A.
 */
namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;
    using System;


    /// <summary>
    /// Type PopupItemInfo.
    /// </summary>
    [Flags()]
    internal enum PopupItemInfo
    {
        Normal = 0x00,
        Active = 0x01,
        Selected = 0x02,
        LabelHeader = 0x04,

        NavigationMenuItem = 0x08,
        NavigationMenuItemBack = 0x10,
        NavigationMenuItemForward = 0x20
    }
}
