/*
 * Numbers the tabbed MDI events from zero in declaration order, with many actions split into a
 * before member and an after member. Inserting a member shifts every later value, up to
 * TabActivated at 24.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabbedMdiEventIds
    {
        MouseEnterElement,
        MouseLeaveElement,
        InitializeContextMenu,
        InitializeTab,
        InitializeTabGroup,
        RestoreTab,
        TabClosing,
        TabClosed,
        TabDragging,
        TabDragOver,
        TabDropped,
        TabGroupResizing,
        TabGroupResized,
        TabGroupScrolling,
        TabGroupScrolled,
        TabSelecting,
        TabSelected,
        TabDisplaying,
        TabDisplayed,
        TabMoving,
        TabMoved,
        SplitterDragging,
        SplitterDragged,
        StoreTab,
        TabActivated
    }
}
