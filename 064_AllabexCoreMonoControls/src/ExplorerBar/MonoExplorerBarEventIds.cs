/*
 * Numbers each event of the explorer bar, starting from MouseEnterElement at zero. Many actions
 * are split into a changing member and a changed member. The System.ComponentModel import serves
 * the EditorBrowsable attribute on LastEventId.
 */
using System.ComponentModel;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum MonoExplorerBarEventIds
    {
        /// <summary>
        /// Members take their values from declaration order, so inserting or reordering one shifts
        /// the number of every later member, including NavigationPaneFlyoutDisplayed at 49 and the
        /// LastEventId alias that copies it. Because two names share 49, turning that value back
        /// into text may give either name. The attribute only hides the alias from code-completion
        /// lists.
        /// </summary>
        MouseEnterElement,
        MouseLeaveElement,
        ActiveGroupChanging,
        ActiveGroupChanged,
        ActiveItemChanging,
        ActiveItemChanged,
        ContextMenuInitializing,
        GroupAdding,
        GroupAdded,
        GroupClick,
        GroupCollapsing,
        GroupCollapsed,
        GroupDragging,
        GroupDragOver,
        GroupDropped,
        GroupEnteringEditMode,
        GroupExitedEditMode,
        GroupExpanding,
        GroupExpanded,
        GroupRemoving,
        GroupRemoved,
        ItemAdding,
        ItemAdded,
        ItemCheckStateChanging,
        ItemCheckStateChanged,
        ItemClick,
        ItemDoubleClick,
        ItemDragging,
        ItemDragOver,
        ItemDropped,
        ItemEnteringEditMode,
        ItemExitedEditMode,
        ItemRemoving,
        ItemRemoved,
        SelectedGroupChanging,
        SelectedGroupChanged,
        GroupEnteredEditMode,
        GroupExitingEditMode,
        ItemEnteredEditMode,
        ItemExitingEditMode,
        NavigationContextMenuInitializing,
        NavigationOptionsDialogDisplaying,
        OpenInNewWindow,
        NavigationPaneCollapsed,
        NavigationPaneCollapsing,
        NavigationPaneExpanded,
        NavigationPaneExpanding,
        NavigationPaneFlyoutClosed,
        NavigationPaneFlyoutDisplaying,
        NavigationPaneFlyoutDisplayed,
        /// <summary>
        /// This is the last event in the <see cref="MonoExplorerBarEventIds"/> enumeration. If new members are added at a later date they must fall before this member.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        LastEventId = NavigationPaneFlyoutDisplayed,
        ItemChecked,
        NavigationPaneFlyoutResized,
    }
}
