/*
 * Contract through which selection logic drives a control: activating items, selecting or
 * unselecting single items and ranges with a forceToggle flag, and keeping a pivot item for range
 * selection. It also covers a drag from start through moves to an end with a cancelled flag, the
 * mouse-up that follows, and scrolling the view while dragging.
 */
using System.Drawing;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
    public interface IMonoSelectionManager
    {
        bool ActivateItem(ISelectableItem item);
        bool SelectItem(ISelectableItem item, bool forceToggle);
        bool UnselectItem(ISelectableItem item, bool forceToggle);
        bool SelectRange(ISelectableItem item, bool forceToggle);
        bool UnselectRange(ISelectableItem item, bool forceToggle);
        void SetPivotItem(ISelectableItem item, bool isRangeSelect);
        ISelectableItem GetPivotItem(ISelectableItem item);
        bool IsMaxSelectedItemsExceeded(ISelectableItem item);
        void ClearInitialSelection();
        void SetInitialSelection(ISelectableItem item);
        /// <summary>
        /// The item is passed by reference so that the implementer can replace it with a different
        /// item.
        /// </summary>
        void TranslateItem(ref ISelectableItem item);
        bool OnDragStart(ISelectableItem item, Point mousePosition);
        void OnDragMove(ref MouseMessageInfo msginfo);
        void OnDragEnd(bool cancelled);
        void OnMouseUp(ref MouseMessageInfo msginfo);
        ISelectionStrategy GetSelectionStrategy(ISelectableItem item);
        bool IsItemSelectableWithCurrentSelection(ISelectableItem item);
        MonoControl GetControl();
        ISelectableItem ItemNearestPoint(Point point, ISelectableItem item);
        void DoDragScrollVertical(int timerInterval);
        void DoDragScrollHorizontal(int timerInterval);
        /// <summary>
        /// Returns whether the mouse location calls for vertical scrolling while dragging. The
        /// implementer can change timerInterval through the reference, and the value can then be
        /// handed to DoDragScrollVertical.
        /// </summary>
        bool DoesDragNeedScrollVertical(Point mouseLocation, ref int timerInterval);
        bool DoesDragNeedScrollHorizontal(Point mouseLocation, ref int timerInterval);
        void EnterSnakingMode(ISelectableItem item);
    }
}
