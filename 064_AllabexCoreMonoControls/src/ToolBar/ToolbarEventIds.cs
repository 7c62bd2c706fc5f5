using System.ComponentModel;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// The ID for the various Events. Useful for enabling, disabling, and cancelling events.
    /// </summary>
    /// <remarks>
    /// <p class="body">
    /// A common pattern for the actionable events is to come in pairs: Before[EventId] and After[EventId] (e.g. <b>BeforeToolDropdown/AfterToolDropdown</b>).
    /// The BeforeXXX occurs before the action and the AfterXXX occurs after the action.
    /// </p>
    /// </remarks>
    public enum ToolbarEventIds
    {
        /// <summary>
        /// Occurs when the mouse enters a toolbar/tool.
        /// </summary>
        MouseEnterElement = 0,

        /// <summary>
        /// Occurs when the mouse leaves a toolbar/tool.
        /// </summary>
        MouseLeaveElement = 1,

        AfterComponentReset = 2,

        AfterCustomizeDialogClosed = 3,

        AfterToolActivate = 4,

        AfterToolCloseup = 5,

        AfterToolDeactivate = 6,

        AfterToolbarReset = 7,

        BeforeComponentReset = 8,

        BeforeDisplayCustomizeDialog = 9,

        BeforeDisplayMoreItemsDialog = 10,

        BeforeToolActivate = 11,

        BeforeToolbarListDropdown = 12,

        BeforeToolbarReset = 13,

        BeforeToolDropdown = 14,

        AfterToolDropdown = 15,

        /// <summary>
        /// Occurs after a toolbar has been modified.
        /// </summary>
        ToolbarModified = 16,

        /// <summary>
        /// Occurs after a tool is clicked.
        /// </summary>
        ToolClick = 17,

        ToolDoubleClick = 18,

        ToolKeyDown = 19,

        ToolKeyPress = 20,

        ToolKeyUp = 21,

        ToolValueChanged = 22,

        TearawayToolbarCreated = 23,

        /// <summary>
        /// This member is declared before 24 but numbered 25. The explicit numbers, not the order
        /// of declaration, are the values.
        /// </summary>
        AfterTaskPaneToolSelected = 25,

        BeforeTaskPaneToolSelected = 24,

        TaskPaneToolResize = 26,

        AfterToolDragEnd = 28,

        BeforeShortcutKeyProcessed = 29,

        BeforeToolDragBegin = 27,

        AfterToolEnterEditMode = 31,

        BeforeToolEnterEditMode = 30,

        BeforeToolExitEditMode = 32,

        AfterToolExitEditMode = 33,

        ToolEditError = 34,

        BeforeRibbonTabSelected = 35,

        AfterRibbonTabSelected = 36,

        GalleryToolActiveItemChange = 37,

        GalleryToolFilterChange = 38,

        GalleryToolItemClick = 39,

        AfterApplicationMenuCloseUp = 40,

        AfterApplicationMenuDropDown = 41,

        AfterRibbonGroupCloseUp = 49,

        AfterRibbonGroupDropDown = 48,

        AfterRibbonTabCloseUp = 46,

        AfterRibbonTabDropDown = 45,

        BeforeApplicationMenuDropDown = 42,

        BeforeRibbonGroupDropDown = 47,

        BeforeRibbonTabDropDown = 44,

        /// <summary>
        /// 43 sits among the application menu and ribbon ids from 42 to 49, which are declared out
        /// of numeric order.
        /// </summary>
        QuickAccessToolbarModified = 43,

        BeforeApplicationMenu2010Displayed = 55,

        AfterApplicationMenu2010Displayed = 56,

        /// <summary>
        /// 58 is the highest id, which is why LastEventId aliases this member. Ids run from 0 to 58
        /// with no gap, 59 in all. A new id above 58 needs LastEventId moved too.
        /// </summary>
        BeforeApplicationMenu2010Closed = 58,

        AfterApplicationMenu2010Closed = 57,

        /// <summary>
        /// In this block several Before ids are numbered above their After partners, such as 52
        /// over 51 and 58 over 57. Comparing ids therefore does not give the order in which the
        /// events occur.
        /// </summary>
        BeforeMiniToolbarShown = 52,

        AfterMiniToolbarShown = 51,

        AfterMiniToolbarHidden = 50,

        BeforeNavigation = 54,

        AfterNavigation = 53,

        /// <summary>
        /// The ID of the last event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        LastEventId = BeforeApplicationMenu2010Closed,
    }
}
