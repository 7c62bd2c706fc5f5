/*
 * Holds the settings and the item collection behind a value list: display and sort style,
 * appearance, dropdown sizing, check box style and the current selection. Items live in a
 * MonoValueListItemsCollection that is created on first access to ValueListItems. That collection
 * calls back into this class to close an open dropdown and to shift or clear the selection when
 * items are removed or cleared. Its item-added event is relayed through this class's own
 * MonoValueListItemAdded event. The selection is stored only as an index, so SelectedItem,
 * SelectedIndex and SortStyle check it again against the current items. Appearances reach the
 * lazily created holder either from InitAppearances or when Appearance is read.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Collections.Generic;

using System.ComponentModel;
using System.Runtime.CompilerServices;

using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.MonoGtkEditors;
using System.Threading;

namespace Allabex.Core.MonoControls
{
    public class MonoValueList : KeyedSubObjectBase, IMonoValueList
    {
        private MonoValueListSortStyle sortStyle;

        private MonoValueListDisplayStyle displayStyle;

        private MonoScaleImage scaleItemImage;        

        private MonoAppearanceHolder appearanceHolder;

        private MonoAppearancesCollection appearances;        

        private int selectedIndex = -1; // no item chosen until one is (an option set showed none, yet read the first)

        private MonoDrawMode drawMode;

        private string formatString;

        private MonoValueListItemsCollection list;

        private ValueListChangedEventHandler listChanged;

        /// <summary>
        /// The object that last called Activate; a call from a different caller replaces it.
        /// </summary>
        private object owner;

        /// <summary>
        /// Subscribers to MonoValueListItemAdded; list_Added relays the collection's add
        /// notifications to them.
        /// </summary>
        private EventHandler monoValueListItemAdded;

        /// <summary>
        /// Only stored here; Activate and the collection's Remove and Clear read it to decide
        /// whether to call CloseUp.
        /// </summary>
        private bool isDroppedDown = false;

        private int selectedItemIndex = -1; // -1 until a combo box tool selects an item

        private int itemCount;

        private bool shouldDisplayText;

        private bool shouldDisplayImage;

        private bool sortByValue = false;

        private int maxDropDownItems;

        private int dropDownListWidth; 

        private int dropDownListMinWidth;

        private MonoDropDownListAlignment dropDownListAlignment;

        private int itemHeight;

        private MonoCheckStyle monoCheckStyle;

        private ContentAlignment checkBoxAlignment;

        public event EventHandler MonoValueListItemAdded
        {
            add
            {
                // Lock-free subscribe: read the current delegate, build a combined one, and swap
                // it in only if the field still holds what was read. If another thread changed the
                // field meanwhile, CompareExchange returns the newer value and the loop retries
                // against it.
                EventHandler handler = monoValueListItemAdded;
                EventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    handler = Interlocked.CompareExchange(
                        ref monoValueListItemAdded, (EventHandler)Delegate.Combine(prevHandler, value), handler);
                } while (handler != prevHandler);
            }
            remove
            {
                // Same retry loop as add, but using Delegate.Remove. Removing a handler that was
                // never subscribed leaves the delegate unchanged, so the exchange succeeds and the
                // loop ends on the first pass.
                EventHandler handler = monoValueListItemAdded;
                EventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    handler = Interlocked.CompareExchange(
                        ref monoValueListItemAdded, (EventHandler)Delegate.Remove(prevHandler, value), handler);
                } while (handler != prevHandler);
            }
        }

        public bool IsDroppedDown
        {
            get => isDroppedDown;

            set
            {
                isDroppedDown = value;
            }
        }

        public int SelectedItemIndex
        {
            get => selectedItemIndex;

            set
            {
                selectedItemIndex = value;
            }
        }

        public int ItemCount
        {
            get => itemCount;

            set
            {
                itemCount = value;
            }
        }

        public bool ShouldDisplayText
        {
            get => shouldDisplayText;

            set
            {
                shouldDisplayText = value;
            }
        }

        public bool ShouldDisplayImage
        {
            get => shouldDisplayImage;

            set
            {
                shouldDisplayImage = value;
            }
        }

        public bool SortByValue
        {
            get => sortByValue;

            set => sortByValue = value;
        }

        public virtual MonoValueListSortStyle SortStyle
        {            
            get
            {
                return this.sortStyle;
            }
            set
            {
                if (this.sortStyle == value)
                    return;

                this.sortStyle = value;

                // The selected item is read through the stored index and then looked up again in
                // the items, so the stored index is recomputed from the item itself. With no valid
                // selection the index becomes -1.
                MonoValueListItem item = this.SelectedItem as MonoValueListItem;

                MonoValueListItemsCollection itemsCollection = ValueListItems;

                this.selectedIndex = (item == null) ? -1 : itemsCollection.IndexOf(item);
            }
        }

        public virtual MonoValueListDisplayStyle DisplayStyle
        {
            set
            {
                // Only enum values 0 through 5 are accepted; anything else throws before the field
                // is touched.
                if (value < (MonoValueListDisplayStyle)0 || value > (MonoValueListDisplayStyle)5)
                    throw new Exception(("LE_ArgumentOutOfRangeException_343"));
                if (this.displayStyle == value)
                    return;
                this.displayStyle = value;
            }
            get
            {
                return this.displayStyle;
            }
        }

        public MonoScaleImage ScaleItemImage
        {
            set
            {
                if (this.scaleItemImage == value)
                    return;

                this.scaleItemImage = value;
            }
            get
            {
                return this.scaleItemImage;
            }
        }

        public MonoAppearanceBase Appearance
        {
            get
            {
                // The holder is created on first read and subscribed once, at creation, so later
                // reads never attach a second handler.
                if (this.appearanceHolder == null)
                {
                    this.appearanceHolder = new MonoAppearanceHolder();
                    this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                }
                // The shared appearances collection is pushed into the holder on every read. This
                // covers lists whose InitAppearances ran before the holder existed.
                if (this.appearances != null)
                    this.appearanceHolder.Collection = this.appearances;

                return this.appearanceHolder.Appearance;
            }
            set
            {
                // Assigning the appearance the holder already has does nothing. Otherwise the
                // holder is created as in the getter before the value is stored.
                if (this.appearanceHolder != null && this.appearanceHolder.HasAppearance && this.appearanceHolder.Appearance == value)
                    return;
                if (this.appearanceHolder == null)
                {
                    this.appearanceHolder = new MonoAppearanceHolder();
                    this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                }
                if (this.appearances != null)
                    this.appearanceHolder.Collection = this.appearances;

                this.appearanceHolder.Appearance = value;
            }
        }

        public MonoAppearancesCollection Appearances
        {
            get
            {
                return this.appearances;
            }
        }

        public bool HasAppearance
        {
            get
            {
                // Reading this never creates the holder; it stays false until a holder exists and
                // reports an appearance.
                return this.appearanceHolder != null && this.appearanceHolder.HasAppearance;
            }
        }

        public int MaxDropDownItems
        {
            get => maxDropDownItems;

            set => maxDropDownItems = value;
        }

        public int DropDownListWidth
        {
            get => dropDownListWidth;

            set => dropDownListWidth = value;
        }

        public int DropDownListMinWidth
        {
            get => dropDownListMinWidth;

            set => dropDownListMinWidth = value;
        }

        public MonoDropDownListAlignment DropDownListAlignment
        {
            get => dropDownListAlignment;

            set => dropDownListAlignment = value;
        }

        public object SelectedItem
        {
            get
            {
                // Any negative index, or an index left past the end after items were removed,
                // reads as no selection.
                if (this.selectedIndex < 0 || this.selectedIndex >= ValueListItems.Count)
                    return null;
                else
                    return ValueListItems[this.selectedIndex];
            }
            set
            {
                // The object is turned into a position with IndexOf, so the assignment passes
                // through the SelectedIndex range check.
                this.SelectedIndex = ValueListItems.IndexOf(value);
            }
        }

        public int SelectedIndex
        {
            get
            {
                // A stored index that the list has shrunk past is cleared here, so this getter can
                // change state. For example, index 4 with 3 items becomes -1.
                if (this.selectedIndex >= ValueListItems.Count)
                    this.selectedIndex = -1;
                return this.selectedIndex;
            }
            set
            {
                int count = this.ValueListItems.Count;
                // An index at or past Count is ignored and the old selection is kept. Negative
                // values are stored as given, and SelectedItem reads them back as no selection.
                if (value >= count)
                    return;
                this.selectedIndex = value;
            }
        }

        public MonoDrawMode DrawMode
        {
            get
            {
                return drawMode;
            }
            set
            {
                if (this.drawMode == value)
                    return;

                this.drawMode = value;
            }
        }

        public string FormatString
        {
            get
            {
                return formatString;
            }
            set
            {
                if (value == this.formatString)
                    return;

                this.formatString = value;
            }
        }

        public MonoValueListItemsCollection ValueListItems
        {
            get
            {
                // The collection is created on first access and its add event is forwarded through
                // list_Added; SubObjectPropChangeHandler is subscribed once, with the collection.
                if (this.list == null)
                {
                    // The collection is given this list as its owner, so items that Insert creates
                    // point back here.
                    this.list = new MonoValueListItemsCollection(this);
                    this.list.MonoValueListItemAdded += new EventHandler(this.list_Added);
                    this.list.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                }

                return this.list;
            }
        }

        public int ItemHeight
        {
            get => itemHeight;

            set => itemHeight = value;
        }

        public MonoValueListItemsCollection CheckedItems
        {
            // Each read returns a freshly built collection of the items checked at that moment,
            // not a live view.
            get => ValueListItems.CheckedItems;
        }

        public MonoCheckStyle CheckBoxStyle
        {
            get => monoCheckStyle;

            set => monoCheckStyle = value;
        }
        
        public ContentAlignment CheckBoxAlignment
        {
            get => checkBoxAlignment;

            set => checkBoxAlignment = value;
        }

        public MonoValueList()
        {
            // Reset runs before any item collection exists, so ResetValueListItems does nothing
            // and no collection is created. ResetAppearance is likewise a no-op on a new instance.
            this.Reset();
            this.appearances = null;
        }

        public MonoValueList(int id)
        {
            this.Reset();
            this.appearances = null;
        }

        public event ValueListChangedEventHandler ListChanged
        {
            // MethodImplOptions.Synchronized makes add and remove lock on this instance, so
            // concurrent subscriptions don't overwrite each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.listChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.listChanged -= value;
            }
        }

        public void ReSyncContents() => ValueListItems.SortItems();

        public string GetItemText(object item)
        {
            // An object that is not a MonoValueListItem gives an empty string rather than null. An
            // item gives its DisplayString, which depends on this list's DisplayStyle.
            MonoValueListItem valueListItem = item as MonoValueListItem;

            if (valueListItem == null)
                return string.Empty;

            return valueListItem.DisplayString;
        }

        /// <summary>
        /// An unowned list adopts the first caller and returns at once. A call from the current
        /// owner does nothing. A new owner replaces the old one, and if the list is dropped down
        /// CloseUp is called before the swap.
        /// </summary>
        public void Activate(object owner)
        {
            if (this.owner == null)
                this.owner = owner;

            if (this.owner == owner)
                return;

            if (this.owner != null && this.IsDroppedDown)
                this.CloseUp();
            
            this.owner = owner;
        }

        public void DeActivate(object owner)
        {

        }
                
        public bool DropDown(Rectangle editAreaInScreenCoords, int index, string text)
        {
            
            return false;
        }

        /// <summary>
        /// These explicit interface implementations forward to the internal GetText overloads
        /// below.
        /// </summary>
        string IMonoValueList.GetText(object dataValue, ref int index)
        {
            return this.GetText(dataValue, ref index);
        }

        string IMonoValueList.GetText(int index)
        {
            return this.GetText(index);
        }

        public object GetValue(string text, ref int index)
        {
            return null;
        }

        public object GetValue(string text, ref int index, int beginAtIndex, bool partial)
        {
            return null;
        }

        public object GetValue(int index)
        {
            return null;
        }

        public void ScrollPageUpPageDown(bool pageUp)
        {
        }

        public void ResolveItemAppearance(int itemIndex, ref MonoAppearanceData appData, ref MonoAppearancePropFlags flags, MonoComponentRole componentRole)
        {
        }

        public void MoveNextItemPreviousItem(bool previous)
        {
        }

        public void MoveFirstItemLastItem(bool last)
        {
        }

        /// <summary>
        /// Copies sort and display style, key, tag and a clone of the appearance holder from
        /// source; items and dropdown settings are not copied. Both styles go through their
        /// setters, so the DisplayStyle range check and the SortStyle selection lookup run on this
        /// instance.
        /// </summary>
        internal void InitializeFrom(MonoValueList source)
        {
            this.SortStyle = source.sortStyle;
            this.DisplayStyle = source.displayStyle;
            this.Key = source.Key;
            this.tagValue = source.Tag;

            if (source.HasAppearance)
                this.appearanceHolder = source.appearanceHolder.Clone();
        }

        /// <summary>
        /// Finds the first item whose DataValue equals dataValue, and index receives its position
        /// or -1. The result is null, not empty, when nothing matches or when dataValue is null or
        /// DBNull.
        /// </summary>
        internal string GetText(object dataValue, ref int index)
        {
            MonoValueListItem monoValueListItem = this.FindByDataValue(ref index, dataValue);

            if (monoValueListItem != null)
                return monoValueListItem.DisplayString;
            return (string)null;
        }                

        /// <summary>
        /// Any index outside the item range, negative ones included, gives an empty string.
        /// </summary>
        internal string GetText(int index)
        {
            if (index >= 0 && index < this.ValueListItems.Count)
                return this.ValueListItems[index].DisplayString;
            return string.Empty;
        }
        public void DropDown()
        {
        }

        public void CloseUp()
        {
        }

        /// <summary>
        /// Relays the collection's event unchanged, so the sender seen by subscribers is the added
        /// MonoValueListItem.
        /// </summary>
        private void list_Added(object sender, EventArgs e)
        {
            if (this.monoValueListItemAdded != null)
                this.monoValueListItemAdded(sender, e);
        }                

        #region Reset

        public void ResetAppearance()
        {
            if (!this.HasAppearance)
                return;
            this.appearanceHolder.Reset();
        }

        public void ResetDisplayStyle()
        {
            this.DisplayStyle = MonoValueListDisplayStyle.Default;            
        }
    

        /// <summary>
        /// Writes the field directly, so the SortStyle setter's selection lookup is skipped.
        /// </summary>
        public void ResetSortStyle()
        {
            this.sortStyle = MonoValueListSortStyle.None;            
        }        

        /// <summary>
        /// Each call below restores one setting to its default value. ItemHeight is not among them
        /// and keeps its value.
        /// </summary>
        public void Reset()
        {
            this.ResetAppearance();
            this.ResetDisplayStyle();
            this.ResetSortStyle();
            // Clears the items only if the collection already exists. Clear also closes an open
            // dropdown and clears the selection.
            this.ResetValueListItems();            
            this.ResetDropDownListAlignment();
            this.ResetDropDownListWidth();
            this.ResetMaxDropDownItems();
            this.ResetDrawMode();
            this.ResetFormatString();
            this.ResetDropDownListMinWidth();
            this.ResetScaleItemImage();
            this.ResetCheckBoxStyle();
            this.ResetCheckBoxAlignment();
        }

        #endregion //Reset
        
        /// <summary>
        /// Stores the shared appearances collection and points an existing appearance holder at it.
        /// It then re-initializes the item collection, so each item's holder picks up the same
        /// collection. Without an item collection, only the list itself is updated.
        /// </summary>
        public void InitAppearances(MonoAppearancesCollection localappearances)
        {
            this.appearances = localappearances;

            if (this.HasAppearance && this.appearances != null)
                this.appearanceHolder.Collection = this.appearances;

            if (this.list == null)
                return;

            this.list.InitValueList(this);
        }
        public void ResetMaxDropDownItems() => this.MaxDropDownItems = 8;

        public void ResetDropDownListWidth() => this.DropDownListWidth = -1;

        public void ResetDropDownListMinWidth() => this.DropDownListMinWidth = 0;

        public void ResetDropDownListAlignment() => this.DropDownListAlignment = MonoDropDownListAlignment.Right;

        public void ResetDrawMode() => this.drawMode = MonoDrawMode.OwnerDrawVariable;

        public void ResetFormatString() => this.formatString = (string)null;

        public void ResetValueListItems()
        {
            if (this.list == null)
                return;

            this.list.Clear();
        }

        public void ResetItemHeight() => this.ItemHeight = 0;

        public void ResetCheckBoxStyle() => this.CheckBoxStyle = MonoCheckStyle.None;

        public void ResetCheckBoxAlignment() => this.CheckBoxAlignment = ContentAlignment.MiddleLeft;

        public void ResetScaleItemImage() => this.scaleItemImage = MonoScaleImage.OnlyWhenNeeded;

        public int FindString(string s) => this.FindString(s, -1);

        public int FindString(string s, int startIndex) => this.InternalFindString(s, startIndex, false);

        /// <summary>
        /// Public lookup that throws away the found position; the internal overload below returns
        /// it through lastValueListIndex. Matching uses object.Equals, so the type matters: an item
        /// whose DataValue is the int 1 is not found for the string "1".
        /// </summary>
        public MonoValueListItem FindByDataValue(object dataValue)
        {
            int lastValueListIndex = -1;
            MonoValueListItemsCollection valueListItems = this.GetValueListItems(true);

            return valueListItems.GetItemFromDataValue(ref lastValueListIndex, dataValue);
        }

        internal MonoValueListItem FindByDataValue(ref int lastValueListIndex, object dataValue)
        {
            MonoValueListItemsCollection valueListItems = this.GetValueListItems(true);

            return valueListItems.GetItemFromDataValue(ref lastValueListIndex, dataValue);
        }

        /// <summary>
        /// Returns ValueListItems, which creates the collection if it does not exist yet.
        /// </summary>
        internal MonoValueListItemsCollection GetValueListItems(bool allocateIfNecessary)
        {
            return this.ValueListItems;
        }

        public int FindStringExact(string s) => this.FindStringExact(s, -1);

        public int FindStringExact(string s, int startIndex) => this.InternalFindString(s, startIndex, true);

        /// <summary>
        /// Searches case-insensitively in the current culture, from startIndex + 1 to the end, and
        /// returns the first match or -1. Without exact, s must be a prefix of the item's
        /// DisplayString; with exact, the whole DisplayString must equal s. For example, with items
        /// "Apple" and "apricot": FindString("AP") returns 0, FindString("ap", 0) returns 1, and
        /// FindStringExact("ap") returns -1.
        /// </summary>
        private int InternalFindString(string s, int startIndex, bool exact)
        {
            if (this.ValueListItems.Count == 0 || string.IsNullOrEmpty(s))
                return -1;

            // startIndex is the last index already searched. So -1 starts at the first item, and
            // Count - 1 returns -1 at once.
            int firstIndex = startIndex + 1;

            if (firstIndex >= this.ValueListItems.Count)
                return -1;

            int foundIndex = -1;

            for (int index = firstIndex; index < this.ValueListItems.Count; ++index)
            {
                string displayString = this.ValueListItems[index].DisplayString;
                // Display strings shorter than s cannot match and are skipped.
                if (s.Length <= displayString.Length)
                {
                    // In exact mode the full DisplayString length is compared against s, which is
                    // no longer. That succeeds only when both strings are equal, ignoring case.
                    int length = exact ? displayString.Length : Math.Min(s.Length, displayString.Length);
                    if (string.Compare(displayString, 0, s, 0, length, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        foundIndex = index;
                        break;
                    }
                }
            }

            return foundIndex;
        }
        
        public int GetItemHeight(int index)
        {
            // The index is not used; every item reports the same ItemHeight.
            return this.ItemHeight;
        }

        /// <summary>
        /// Each overload has SetCheckStateHelper check every given item against this list's own
        /// collection before setting its CheckState.
        /// </summary>
        public void SetCheckState(CheckState value) => this.ValueListItems.SetCheckStateHelper(this.ValueListItems, value, true, true);

        public void SetCheckState(List<MonoValueListItem> items, CheckState value) => this.ValueListItems.SetCheckStateHelper(items, value, true, true);

        public void SetCheckState(MonoValueListItem[] items, CheckState value) => this.ValueListItems.SetCheckStateHelper(items, value, true, true);

        internal void FireListChanged(Allabex.Core.MonoControls.MonoGtkEditors.ValueListChangedEventArgs args)
        {
            // Before handlers run, a selected item that the collection no longer contains clears
            // the selection. Handlers receive this list as sender.
            MonoValueListItem selectedItem = this.SelectedItem as MonoValueListItem;
            if (selectedItem != null && !ValueListItems.Contains(selectedItem))
                selectedIndex = -1; 
            if (this.listChanged == null)
                return;

            this.listChanged((object)this, args);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void BumpContentsVersion()
        {
        }

        internal void OnListChanged(Allabex.Core.MonoControls.MonoGtkEditors.ValueListChangedEventArgs args)
        {
            this.BumpContentsVersion();
            this.FireListChanged(args);
        }
    }
}
