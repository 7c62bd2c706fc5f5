/*
 * Stores the items of one MonoValueList and keeps them tied to it. Insert, AddRange and
 * AddRangeInternal either create items with the owner or call InitValueList on them, and subscribe
 * this collection to each item's property changes. Remove, Clear and ClearInternal unsubscribe
 * items and detach them. Remove and Clear also reach back into the owner to close an open dropdown
 * and to keep SelectedIndex on the same item or clear it. Add(dataValue, displayText) and AddRange
 * raise MonoValueListItemAdded with the new item as sender, and the owner relays that event.
 */
using System;
using System.Collections;
using Allabex.Core.MonoControls.Shared;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// A collection of value list items.
    /// </summary>
    public class MonoValueListItemsCollection : SubObjectsCollectionBase
    {
        #region Private Variables

        /// <summary>
        /// Unsorted value items list.
        /// </summary>
        private List<MonoValueListItem> unsortedItems;

        /// <summary>
        /// Handlers for items added through Add(dataValue, displayText) or AddRange. The owning
        /// MonoValueList subscribes when it creates this collection.
        /// </summary>
        private EventHandler monoValueListItemAdded;

        private readonly bool _internalReadOnly;

        /// <summary>
        /// Bumped whenever items with a null/DBNull data value are added, removed or cleared.
        /// </summary>
        private int nullDataValueItemCountVersion = int.MinValue + 1;

        /// <summary>
        /// This is a fresh, separate list and not MonoValueList.
        /// </summary>
        private readonly MonoValueList valueList = new MonoValueList();

        #endregion Private Variables

        public event EventHandler MonoValueListItemAdded
        {
            add
            {
                EventHandler handler = monoValueListItemAdded;
                EventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    handler = System.Threading.Interlocked.CompareExchange(
                        ref monoValueListItemAdded, (EventHandler)Delegate.Combine(prevHandler, value), handler);
                }
                while (handler != prevHandler);
            }
            remove
            {
                EventHandler handler = monoValueListItemAdded;
                EventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    handler = System.Threading.Interlocked.CompareExchange(
                        ref monoValueListItemAdded, (EventHandler)Delegate.Remove(prevHandler, value), handler);
                }
                while (handler != prevHandler);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoValueList ValueList
        {
            get { return this.valueList; }
        }

        internal List<MonoValueListItem> UnsortedItems
        {
            // Created on first read.
            get { return this.unsortedItems ?? (this.unsortedItems = new List<MonoValueListItem>()); }
        }

        public  MonoValueListItemsCollection CheckedItems
        {
            get
            {
                // Each read builds a new collection with the same owner, filled with the items
                // whose CheckState is Checked at that moment. Later changes to check states are
                // not reflected in it.
                MonoValueListItemsCollection checkedItems = new MonoValueListItemsCollection(this.MonoValueList);

                foreach(MonoValueListItem valLItem in this.Cast<MonoValueListItem>().Where( item => item.CheckState == CheckState.Checked ))
                {
                    checkedItems.Add(valLItem);
                }
                

                return checkedItems;
            }
        }

        #region Constructors

        internal MonoValueListItemsCollection(MonoValueList monoValueList)
        {
            // The owner may be null here; InitValueList can set it later.
            this.MonoValueList = monoValueList;
            this._internalReadOnly = false;
        }

        #endregion //Constructors

        #region Base class overrides

        #region IsFixedSize

        public bool IsFixedSize
        {
            get { return false; }
        }

        #endregion //IsFixedSize

        #region IsReadOnly

        public override bool IsReadOnly
        {
            get { return this._internalReadOnly; }
        }

        #endregion //IsReadOnly

        #region InitialCapacity

        protected override int InitialCapacity
        {
            // Starting capacity reported to the base collection.
            get { return 4; }
        }

        #endregion //InitialCapacity

        #region Contains

        public bool Contains(MonoValueListItem item)
        {
            return base.Contains(item);
        }

        #endregion //Contains

        #region Item

        /// <summary>
        /// Typed, read-only access; items are changed through Add, Insert and Remove.
        /// </summary>
        public MonoValueListItem this[int index]
        {
            get
            {
                return (MonoValueListItem)this.GetItem(index);
            }            
        }

        #endregion //Item

        #region All

        public override object[] All
        {
            get
            {
                return base.All;
            }

            set
            {
                // Replacing the whole contents through All is refused.
                throw new NotSupportedException();
            }
        }

        #endregion //All

        #endregion //Base class overrides

        #region Properties
        
        public MonoValueList MonoValueList { get; private set; }

        #endregion //Properties

        #region Methods

        #region ...AddRange( MonoValueListItem[] )

        /// <summary>
        /// Each element goes through AddValueListItemHelper. A null element therefore throws
        /// ArgumentNullException after the elements before it have already been added.
        /// </summary>
        public void AddRange(MonoValueListItem[] valueListItems)
        {
            if (valueListItems == null)
                throw new ArgumentNullException("valueListItems");

            int count = valueListItems.Length;

            for (int i = 0; i < count; i++)
                this.AddValueListItemHelper(valueListItems[i], false);
        }

        /// <summary>
        /// Appends straight to the underlying list, null entries included, then attaches and
        /// subscribes each non-null item. Unlike AddRange, it fills in no default values and raises
        /// no MonoValueListItemAdded.
        /// </summary>
        internal void AddRangeInternal(List<MonoValueListItem> items) {
            if (items == null) return;
            this.List.AddRange(items);
            DirtySortFlag();
            foreach(MonoValueListItem valueListItem in items.Where( valueListItem => valueListItem != null))
            {
                valueListItem.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                valueListItem.InitValueList(this.MonoValueList);
                object dataValue = valueListItem.DataValue;
                // Items with a null or DBNull data value advance the null-item version.
                if (dataValue == null || dataValue == DBNull.Value)
                    this.BumpNullDataValueItemCount();
            }
        }

        #endregion //...AddRange

        #region RemoveInternal

        internal void RemoveInternal(MonoValueListItem item)
        {
            // Removes the item without detaching it or adjusting the owner's selection; only a
            // null DataValue advances the version.
            if (item != null && item.DataValue == null)
                this.BumpNullDataValueItemCount();

            this.List.Remove(item);
        }

        #endregion //RemoveInternal
        
        #region SortItems

        internal void SortItems()
        {
        }
        #endregion // SortItems

        #region BumpNullDataValueItemCount

        private void BumpNullDataValueItemCount()
        {
            // Increments until int.MaxValue and then stays there, so the counter never wraps to
            // negative values.
            if (this.nullDataValueItemCountVersion < int.MaxValue)
                ++this.nullDataValueItemCountVersion;
            else
                this.nullDataValueItemCountVersion = int.MaxValue;
        }

        #endregion BumpNullDataValueItemCount

        #region DirtySortFlag

        internal void DirtySortFlag()
        {
        }
        #endregion //DirtySortFlag

        #region ClearInternal

        /// <summary>
        /// Unsubscribes and detaches every item, then empties the list. Unlike Clear, it skips the
        /// read-only check and leaves the owner's dropdown and selection alone.
        /// </summary>
        internal void ClearInternal()
        {
            foreach (MonoValueListItem valueListItem in this.List.OfType<MonoValueListItem>())
            {
                valueListItem.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);

                valueListItem.InitValueList(null);
            }

            this.List.Clear();

            this.DirtySortFlag();
            this.BumpNullDataValueItemCount();
        }

        #endregion //ClearInternal

        #region InitValueList
        
        internal void InitValueList(MonoValueList valuelist)
        {
            // Remembers whether the collection had no owner before, because items added in that
            // state may not have been subscribed.
            bool valueListNull = this.MonoValueList == null;

            this.MonoValueList = valuelist;

            for (int i = 0, count = this.Count; i < count; i++)
            {
                // Every item is pointed at the new owner, which also updates its appearance
                // collection.
                this[i].InitValueList(this.MonoValueList);

                if ( valueListNull )
                {
                    // Removing before adding leaves exactly one subscription per item.
                    this[i].SubObjectPropChanged -= new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
                    this[i].SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
                }
            }
        }

        #endregion //InitValueList

        #region GetItemFromDataValue

        /// <summary>
        /// Null and DBNull never match and report index -1. Otherwise the first item whose
        /// DataValue satisfies object.Equals wins. For example, with items whose data is 5, "5" and
        /// 5, searching for 5 returns the item at index 0 and sets lastValueListIndex to 0. The
        /// incoming value of lastValueListIndex is only written, never read.
        /// </summary>
        internal MonoValueListItem GetItemFromDataValue(ref int lastValueListIndex, object dataValue)
        {
            if (dataValue == DBNull.Value || dataValue == null)
            {
                lastValueListIndex = -1;
                return null;
            }

            int count = this.Count;
            for (int i = 0; i < count; i++)
            {
                MonoValueListItem item = this[i];
                if (!object.Equals(item.DataValue, dataValue))
                    continue;

                lastValueListIndex = i;
                return item;
            }

            lastValueListIndex = -1;
            return null;
        }

        #endregion //GetItemFromDataValue

        #region SetCheckStateHelper

        /// <summary>
        /// Every entry must be a non-null MonoValueListItem whose owner's collection is this one. A
        /// null entry throws ArgumentNullException, an entry of another type fails the foreach
        /// cast, and a foreign item throws; items processed before such a failure stay changed.
        /// Returns true if at least one state differed. For example, setting Checked on one Checked
        /// and one Unchecked item returns true.
        /// </summary>
        internal bool SetCheckStateHelper(ICollection items, CheckState value, bool notify, bool fireEvent)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            bool changed = false;
            foreach(MonoValueListItem item in items)
            {
                if (item == null)
                    throw new ArgumentNullException("items");

                MonoValueListItemsCollection valueListItemsCollection = item.ValueListItemsCollection;
                if (valueListItemsCollection == null || valueListItemsCollection != this)
                    throw new Exception("LE_ValueListItemsCollection_ValueListItemNotAssociatedWithCollection");                    
                
                // Once a change has been seen the flag stays true, but the remaining items are
                // still assigned.
                if (!changed)
                    changed = value != item.CheckState;

                item.CheckState = value;
            }

            return changed;
        }

        #endregion //SetCheckStateHelper

        public int IndexOf(object valueListItem)
        {
            return base.IndexOf(valueListItem);
        }

        #region Add
        
        public MonoValueListItem Add(MonoValueListItem item)
        {
            // The cast selects the Add(object) overload; without it, this method would call
            // itself.
            return this.Add((object)item);
        }

        public MonoValueListItem Add(object dataValue)
        {
            if (this.IsReadOnly)
                throw new ArgumentException("LE_ArgumentException_174");

            if (dataValue != null && dataValue is MonoValueListItem)
            {
                // An existing item is added as is through InternalAdd, without InitValueList,
                // without a subscription and without the added event.
                MonoValueListItem item = (MonoValueListItem)dataValue;
                this.InternalAdd(item);
                return item;
            }
            else if (dataValue != null)
            {
                // Any other value becomes an item whose display text is its ToString result; for
                // example, 42 gives the text "42". The item then goes through Add(dataValue,
                // displayText), which raises the added event.
                string s = dataValue.ToString();
                return this.Add(dataValue, s);
            }

            // If the value being added is a DBNull or null, just return from here.
            // Don't add it to the list.
            //
            return null;
        }

        #endregion //Add

        #region Insert
        
        public MonoValueListItem Insert(int index, object dataValue, string displayText)
        {
            if (this.IsReadOnly)
                throw new ArgumentException("LE_ArgumentException_123");

            // A negative index means append at the end.
            if (index < 0)
                index = this.Count;
            // The item is created with the owner and inserted before its data value and text are
            // assigned. A null displayText leaves DisplayText null, and Insert itself raises no
            // added event.
            MonoValueListItem monoValueListItem = new MonoValueListItem(this.MonoValueList);
            this.InternalInsert(index, monoValueListItem);
            monoValueListItem.DataValue = dataValue;
            if ( null != displayText )
                monoValueListItem.DisplayText = displayText;

            monoValueListItem.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
            return monoValueListItem;
        }

        #endregion //Insert

        #region Remove

        public void Remove(MonoValueListItem valueListItem)
        {
            // Only a list bound to a data source refuses removal; its items come from the source.
            if (this.MonoValueList is BindableMonoValueList && ((BindableMonoValueList)this.MonoValueList).IsBound)
                 throw new InvalidOperationException("LD_ValueListItemsCollection_Remove_NotWhenBound");

            if (this.IsReadOnly)
                throw new ArgumentException("LE_ArgumentException_175");

            if (valueListItem == null)
                throw new ArgumentNullException("valueListItem");

            // -2 means no selection adjustment is needed after the removal; -1 is a real value
            // meaning no selection.
            int idx = -2;
            if (this.MonoValueList != null)
            {
                MonoValueListItem item = this.MonoValueList.SelectedItem as MonoValueListItem;
                // Removing the selected item clears the selection. Removing an item in front of it
                // shifts it left by one after InternalRemove. For example, removing index 1 while
                // index 3 is selected leaves index 2 selected.
                if (item != null && item == valueListItem)
                    this.MonoValueList.SelectedIndex = -1;
                else if (this.IndexOf(valueListItem) < this.MonoValueList.SelectedIndex)
                    idx = this.MonoValueList.SelectedIndex - 1;
            }

            valueListItem.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
            valueListItem.InitValueList(null);

            this.InternalRemove(valueListItem);

            if (-2 != idx && this.MonoValueList != null)
                this.MonoValueList.SelectedIndex = idx;

            // If all items are removed, close the dropdown in case it's open.
            //
            if ( this.Count == 0 )
            {
                MonoValueList monoValueL = this.MonoValueList;
                if ( null != monoValueL && monoValueL.IsDroppedDown )
                    monoValueL.CloseUp( );
            }
                 
            // If the owner still reports the removed item as selected, the selection is cleared.
            if (this.MonoValueList != null && this.MonoValueList.SelectedItem == valueListItem)
                 this.MonoValueList.SelectedIndex = -1;
        }
        #endregion //Remove

        #region Clear

        public void Clear()
        {
            if (this.IsReadOnly)
                throw new ArgumentException("LE_ArgumentException_175");

            // Items are unsubscribed and detached before InternalClear. Afterwards the owner's
            // dropdown is closed if open and its selection is cleared.
            foreach(MonoValueListItem valueListItem in this)
            {
                valueListItem.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                valueListItem.InitValueList(null);
            }
            this.InternalClear();
            if (this.MonoValueList == null)
                return;
            MonoValueList valueList = this.MonoValueList;
            if (valueList.IsDroppedDown)
                valueList.CloseUp();
            this.MonoValueList.SelectedIndex = -1;
        }
        #endregion //Clear
                        
        #region AddRange

        /// <summary>
        /// Plain values are wrapped in new items, and existing items are taken as they are. A null
        /// element throws after the earlier elements were added.
        /// </summary>
        public void AddRange(object[] valueListItems)
        {
            if (valueListItems == null)
                throw new ArgumentNullException("valueListItems");

            int count = valueListItems.Length;

            for (int i = 0; i < count; i++)
                this.AddValueListItemHelper(valueListItems[i], false);
        }

        #region AddValueListItemHelper

        private int AddValueListItemHelper(object value, bool notify)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            MonoValueListItem item = value as MonoValueListItem ?? new MonoValueListItem(value);

            item.InitValueList(this.MonoValueList);

            
            item.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);

            int newItemIndex = this.InternalAdd(item);

            // Missing values are filled from the item's position or from each other. With neither
            // value, the item at index 2 gets DataValue "ValueListItem2" and then the same
            // DisplayText. With only DisplayText "Red", DataValue becomes "Red". With only
            // DataValue 7, DisplayText becomes "7".
            if (item.DataValue == null && item.DisplayText == null)
                item.DataValue = "ValueListItem" + newItemIndex;

            if (item.DisplayText == null && item.DataValue != null)
                item.DisplayText = item.DataValue.ToString();

            if (item.DataValue == null)
                item.DataValue = item.DisplayText;

            // As Add(dataValue, displayText) does: the option set makes each item's radio button on it.
            if (this.monoValueListItemAdded != null)
                this.monoValueListItemAdded(item, new EventArgs());

            return newItemIndex;
        }

        #endregion //AddValueListItemHelper

        #endregion //AddRange

        #region Remove

        public void Remove(object value)
        {
            // A null value and a value that is not a MonoValueListItem both throw
            // ArgumentException. Valid items go through Remove(MonoValueListItem).
            if (value == null)
                throw new ArgumentException("LE_ArgumentException_124");

            MonoValueListItem valueListItem = value as MonoValueListItem;
            if (valueListItem == null)
                throw new ArgumentException("LE_ArgumentException_125");

            Remove(valueListItem);
        }

        #endregion //Remove

        #region RemoveAt

        public void RemoveAt(int index)
        {
            // Negative indexes throw ArgumentException here; other indexes go to the indexer and
            // then to Remove(MonoValueListItem).
            if (index > this.Count || index < 0)
                throw new ArgumentException("LE_ArgumentException_126");

            this.Remove(this[index]);
        }

        #endregion //RemoveAt

        #region CopyTo

        public void CopyTo(MonoValueListItem[] array, int arrayIndex)
        {
            base.CopyTo(array, arrayIndex);
        }
        #endregion //CopyTo

        #region Add (with display text)
        
        public MonoValueListItem Add(object dataValue, string displayText)
        {
            if (this.IsReadOnly)
                throw new ArgumentException("LE_ArgumentException_173");

            // Appends through Insert(-1, ...) and then raises MonoValueListItemAdded with the new
            // item as sender.
            MonoValueListItem newItem = this.Insert(-1, dataValue, displayText);

            // Fire the event notifying that a new item was added to the value lists.
            //
            if (this.monoValueListItemAdded != null)
                this.monoValueListItemAdded(newItem, new EventArgs());

            return newItem;
        }
        #endregion Add (with display text)

        #region Remove (by index)
        
        public void Remove(int index)
        {
            if (this.IsReadOnly)
                throw new ArgumentException("LE_ArgumentException_174");

            // The item is looked up through the indexer and removed through
            // Remove(MonoValueListItem), so the bound-list check and the selection adjustment
            // apply.
            this.Remove(this[index]);
        }

        #endregion //Remove (by index)

        #endregion //Methods
    }
}
