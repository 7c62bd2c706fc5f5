/*
 * Contract for a value list that maps between display text, data values and item indexes, and can
 * drop down below an edit area given in screen coordinates. The GetText and GetValue overloads
 * that take the index by reference can report a matching item's index through it. One GetValue
 * overload also takes a start index and a partial-match flag. Owners activate and deactivate the
 * list, listen to ListChanged, and move the selection by page, by one item, or to the first or
 * last item.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls
{
    public interface IMonoValueList
    {
        bool IsDroppedDown { get; }
        int SelectedItemIndex { get; set; }
        int ItemCount { get; }
        bool ShouldDisplayText { get; }
        bool ShouldDisplayImage { get; }
        bool SortByValue { get; }

        event ValueListChangedEventHandler ListChanged;

        void CloseUp();
        void Activate(object owner);
        void DeActivate(object owner);
        bool DropDown(Rectangle editAreaInScreenCoords, int index, string text);
        string GetText(object dataValue, ref int index);
        string GetText(int index);
        object GetValue(string text, ref int index);
        object GetValue(string text, ref int index, int beginAtIndex, bool partial);
        object GetValue(int index);
        void ScrollPageUpPageDown(bool pageUp);
        void ResolveItemAppearance(int itemIndex, ref MonoAppearanceData appData, ref MonoAppearancePropFlags flags, Allabex.Core.MonoControls.AppStyling.MonoComponentRole componentRole);
        void MoveNextItemPreviousItem(bool previous);
        void MoveFirstItemLastItem(bool last);
    }
}
