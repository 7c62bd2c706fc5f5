/*
 * Holds the ordered, keyed list of tabs for one tab control and keeps that control's widgets,
 * selection and visible-tab count in step with it. Adding and inserting route through helpers that
 * subscribe to each tab's change event, bind the tab to the owner and build its widgets. Removal
 * undoes these steps in order and clears the selection when the removed tab is active.
 * SyncTabOrder and ResetTabListInfo reorder tabs to match a bound list, matching rows through
 * DataRowView. Every change ends with a Tabs property notification.
 */
using Allabex.Core.MonoControls.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;

namespace Allabex.Core.MonoControls.MonoWinTabControl
{
    public class MonoTabsCollection : KeyedSubObjectsCollectionBase, IList
    {
        // Fields
        private readonly MonoTabControlBase m_owningControl;
        private MonoTab m_removingTab;
        /// <summary>
        /// Count of tabs whose VisibleResolved was true when added. Add, insert and remove adjust
        /// it step by step; ClearData and SyncTabOrder recount it from scratch; AddDummyTabs counts
        /// every placeholder it adds.
        /// </summary>
        private int m_visibleTabsCount;

        // Methods
        internal MonoTabsCollection(int initialCapacity)
        {
            this.m_initialCapacity = initialCapacity;
        }

        internal MonoTabsCollection(MonoTabControlBase owningControl)
        {
            this.m_owningControl = owningControl;
        }

        /// <summary>
        /// Each key is added through Add(key), so every key goes through ValidateKeyDoesNotExist
        /// and gets its own new tab in enumeration order.
        /// </summary>
        internal MonoTabsCollection(MonoTabControlBase owningControl, IEnumerable<string> keys)
        {
            this.m_owningControl = owningControl;
            foreach (string key in keys)
            {
                this.Add(key);
            }
        }

        public int Add(object value)
        {
            // In design mode, the designer's change service is told that the control is changing.
            // This is skipped during batch updates so a batch is not reported once per tab.
            if (((TabControl != null) && TabControl.IsDesignMode) && !TabControl.IsUpdating)
            {
                ISite site = TabControl.Site;
                if (site != null)
                {
                    IComponentChangeService service = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                    if (service != null)
                    {
                        try
                        {
                            // Changing and changed are reported back to back with no member named.
                            // Exceptions of the two caught types are swallowed, so a failing
                            // designer service does not stop the add.
                            service.OnComponentChanging(TabControl, null);
                            service.OnComponentChanged(TabControl, null, null, null);
                        }
                        catch (InvalidOperationException)
                        {
                        }
                        catch (NullReferenceException)
                        {
                        }
                    }
                }
            }
            MonoTab tab = value as MonoTab;
            // Records whether the tab already belonged to a control before this call, because
            // GetTabFromObject binds unowned tabs and would hide that fact.
            bool flag = false;
            if ((tab != null) && (tab.TabControl != null))
            {
                flag = true;
            }
            tab = this.GetTabFromObject(value);
            if (tab == null)
            {
                return -1;
            }
            int num = this.AddTabHelper(tab);
            // Only tabs that were unowned before this call get generated text, and only when the
            // owner is initialized in design mode. Text that ShouldSerializeText reports as set is
            // kept.
            if (!flag && ((this.m_owningControl != null) && (this.m_owningControl.IsDesignMode && this.m_owningControl.Initialized)))
            {
                if (!tab.ShouldSerializeText())
                {
                    tab.Text = this.m_owningControl.GetNewTabText();
                }
            }
            return num;
        }

        public MonoTab Add()
        {
            return this.Add("", "");
        }

        public MonoTab Add(string key)
        {
            return this.Add(key, "");
        }

        /// <summary>
        /// A null or empty key creates an unkeyed tab, and a null or empty text leaves the tab's
        /// default text. A non-empty key is checked with ValidateKeyDoesNotExist before the tab is
        /// built.
        /// </summary>
        public MonoTab Add(string key, string text)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException();
            }
            MonoTab item;
            if (!string.IsNullOrEmpty(key))
            {
                this.ValidateKeyDoesNotExist(key);
                item = new MonoTab(this.m_owningControl, key);
            }
            else
            {
                item = new MonoTab(this.m_owningControl);
            }
            if (!string.IsNullOrEmpty(text))
            {
                item.Text = text;
            }
            this.AddTabHelper(item);
            return item;
        }

        public void AddRange(MonoTab[] tabs)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException();
            }
            // Each tab goes through Add(object), so ownership checks and design-mode text run per
            // tab. A null array makes the foreach throw NullReferenceException.
            foreach (MonoTab tab in tabs)
            {
                this.Add(tab);
            }
        }

        internal void AddDummyTabs()
        {
            // Fills the list directly, bypassing AddTabHelper. The placeholders get no change
            // handler, no widgets and no notification, yet all are added to the visible count.
            MonoTab[] tabArray = new MonoTab[120];
            for (int i = 0; i < tabArray.Length; i++)
            {
                tabArray[i] = new MonoTab(this.m_owningControl);
            }
            base.List.AddRange(tabArray);
            this.m_visibleTabsCount += tabArray.Length;
        }

        /// <summary>
        /// Subscribes before InternalAdd so property changes are heard from the moment the tab is
        /// in the list. Binding and widget creation only happen when an owner exists.
        /// </summary>
        private int AddTabHelper(MonoTab tab)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException();
            }
            tab.SubObjectPropChanged += SubObjectPropChangeHandler;
            int num = base.InternalAdd(tab);
            if (tab.VisibleResolved)
            {
                this.m_visibleTabsCount++;
            }
            if (this.m_owningControl != null)
            {
                tab.InitControl(this.m_owningControl);
                this.m_owningControl.AddTabWidgets(tab);
            }
            this.NotifyPropChange(MonoTabControlPropertyId.Tabs);
            return num;
        }

        /// <summary>
        /// Removes without a notification or widget work and renumbers the tabs that follow.
        /// Deleting index 2 of five tabs shifts the tabs at 3 and 4 to list indices 2 and 3. A
        /// non-MonoTab entry at the index is left in place.
        /// </summary>
        internal void BoundTabDeleted(int index)
        {
            MonoTab tab = base.List[index] as MonoTab;
            if (tab != null)
            {
                tab.SubObjectPropChanged -= SubObjectPropChangeHandler;
                base.List.RemoveAt(index);
                int num = base.List.Count;
                for (int i = index; i < num; i++)
                {
                    tab = base.List[i] as MonoTab;
                    if (tab != null)
                    {
                        tab.InternalSetListIndex(i);
                    }
                }
            }
        }

        /// <summary>
        /// Each tab computes and stores its own visible index; entries that are not MonoTab are
        /// skipped.
        /// </summary>
        internal void CacheVisibleIndices()
        {
            int num = this.Count;
            for (int i = 0; i < num; i++)
            {
                MonoTab tab = this.GetItem(i) as MonoTab;
                if (tab != null)
                {
                    tab.CacheVisibleIndex();
                }
            }
        }

        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException();
            }
            this.ClearData();
        }

        /// <summary>
        /// Removes only tabs that can be modified, or all tabs while the owner is initializing;
        /// skipped tabs stay, and the visible count ends as the number of visible tabs left.
        /// </summary>
        internal void ClearData()
        {
            // An empty list returns before any notification or selection reset.
            int num = base.List.Count;
            if (num < 1)
            {
                return;
            }
            for (int i = 0; i < num; i++)
            {
                MonoTab tab = base.List[i] as MonoTab;
                // A tab is removed when it can be modified, or when its control is still
                // initializing. Any other tab stays in the list.
                if (tab != null && (tab.CanBeModified || (tab.TabControl != null && tab.TabControl.Initializing)))
                {
                    tab.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(SubObjectPropChangeHandler);
                    tab.InternalOnRemovedFromCollection(this);
                    if (!this.m_owningControl.IsDesignMode)
                    {
                        tab.CleanTabPage();
                    }
                    base.InternalRemove(i);
                    // InternalRemove shifts later entries down, so both the index and the bound
                    // are stepped back to recheck the same slot. For example, removing slot 1 of 4
                    // leaves the loop at slot 1 with a bound of 3.
                    i--;
                    num--;
                }
            }
            // Outside design mode the selection is cleared even if some tabs survived, and each
            // removed page was cleaned above.
            if (!this.m_owningControl.IsDesignMode)
            {
                this.TabControl.SetSelectedTab(null);
            }
            // The count is rebuilt from the tabs that remain instead of being decremented, because
            // some tabs may have been skipped.
            this.m_visibleTabsCount = 0;
            for (int i = 0; i < num; i++)
            {
                MonoTab tab = base.List[i] as MonoTab;
                if (tab != null && tab.VisibleResolved)
                {
                    this.m_visibleTabsCount++;
                }
            }
            this.NotifyPropChange(MonoTabControlPropertyId.Tabs);
        }

        internal void ClearVisibleOrderSerializers() { }

        public TabEnumerator GetEnumerator()
        {
            return new TabEnumerator(this);
        }

        public MonoTab Insert(int index)
        {
            return this.Insert(index, "", "");
        }

        public MonoTab Insert(int index, string key)
        {
            return this.Insert(index, key, "");
        }

        public MonoTab Insert(int index, string key, string text)
        {
            MonoTab item;
            if (!string.IsNullOrEmpty(key))
            {
                this.ValidateKeyDoesNotExist(key);
                item = new MonoTab(this.m_owningControl, key);
            }
            else
            {
                item = new MonoTab(this.m_owningControl);
            }
            if (!string.IsNullOrEmpty(text))
            {
                item.Text = text;
            }
            this.InsertTabHelper(index, item);
            return item;
        }

        void IList.Insert(int index, object value)
        {
            this.InsertTabHelper(index, this.GetTabFromObject(value));
        }

        void IList.Remove(object value)
        {
            this.Remove(this.GetTabFromObject(value));
        }

        /// <summary>
        /// A DataRowView is replaced by its underlying DataRow, so two views of the same row
        /// compare as one bound item; any other object is compared as given.
        /// </summary>
        internal object GetObjectForTabComparison(object listObject)
        {
            DataRowView view = listObject as DataRowView;
            if (view != null)
            {
                return view.Row;
            }
            return listObject;
        }

        /// <summary>
        /// Rejects anything that is not a MonoTab and any tab owned by another control with
        /// ArgumentException. An unowned tab is bound to this collection's owner as a side effect.
        /// </summary>
        private MonoTab GetTabFromObject(object value)
        {
            MonoTab tab = value as MonoTab;
            if (tab == null)
            {
                throw new ArgumentException();
            }
            if (tab.TabControl == null)
            {
                tab.InitControl(this.m_owningControl);
            }
            else if (tab.TabControl != this.m_owningControl)
            {
                throw new ArgumentException();
            }
            return tab;
        }

        /// <summary>
        /// Like AddTabHelper, insertion binds the tab to the owner and builds its widgets.
        /// </summary>
        private void InsertTabHelper(int index, MonoTab tab)
        {
            // Same rules as AddTabHelper, but InternalInsert places the tab at the given index
            // instead of the end.
            if (this.IsReadOnly)
            {
                throw new NotSupportedException();
            }
            tab.SubObjectPropChanged += SubObjectPropChangeHandler;
            base.InternalInsert(index, tab);
            if (tab.VisibleResolved)
            {
                this.m_visibleTabsCount++;
            }
            if (this.m_owningControl != null)
            {
                tab.InitControl(this.m_owningControl);
                this.m_owningControl.AddTabWidgets(tab);
                ((Gtk.Box)tab.HeaderWidget.Parent).ReorderChild(tab.HeaderWidget, index);
                ((Gtk.Box)tab.ContainerWidget.Parent).ReorderChild(tab.ContainerWidget, index);
            }
            this.NotifyPropChange(MonoTabControlPropertyId.Tabs);
        }

        public void Remove(MonoTab value)
        {
            this.Remove(value, false);
        }

        /// <summary>
        /// A nested call for the tab already being removed returns at once, so each removal step
        /// runs only once for that tab.
        /// </summary>
        internal void Remove(MonoTab value, bool disposeTabPage)
        {
            if ((this.m_removingTab != null) && (this.m_removingTab == value))
            {
                return;
            }
            if (this.IsReadOnly)
            {
                throw new NotSupportedException();
            }
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            this.m_removingTab = value;
            try
            {
                // Clears the owner's initial selection when it points at this tab, so the owner
                // does not keep a reference to a tab that has left the list.
                if (value == this.TabControl.InitialSelectedTab)
                {
                    this.TabControl.InitialSelectedTab = null;
                }
                // Active is read before anything changes, since the steps below detach the tab.
                bool active = value.Active;
                // The decrement is skipped at zero so the count cannot go negative.
                if (value.VisibleResolved && (this.m_visibleTabsCount > 0))
                {
                    this.m_visibleTabsCount--;
                }
                value.SubObjectPropChanged -= SubObjectPropChangeHandler;
                // The selection is cleared before the widgets are torn down, so the owner never
                // has a selected tab without widgets.
                if (active)
                {
                    this.m_owningControl.SetSelectedTab(null);
                }
                this.m_owningControl.RemoveTabWidgets(value);
                base.InternalRemove(value);
                // disposeTabPage is passed through; the public Remove always passes false.
                value.CleanTabPage(disposeTabPage);
                this.NotifyPropChange(MonoTabControlPropertyId.Tabs, null);
            }
            finally
            {
                // Cleared in finally so that a failure partway through does not leave the guard
                // set and block later removals of this tab.
                this.m_removingTab = null;
            }
        }

        public void RemoveAt(int index)
        {
            this.Remove(this[index]);
        }

        /// <summary>
        /// The moved tab is taken out first, so the relative tab's index is measured without it.
        /// With [A,B,C,D] and moving A after C, the list becomes [B,C,D], C is at 1 and A goes to
        /// 2, giving [B,C,A,D]. A tab whose Index is below 0 is not moved.
        /// </summary>
        internal void RepositionTab(MonoTab tabToMove, MonoTab relativeTab, MonoRelativePosition relativePosition)
        {
            int index = tabToMove.Index;
            if (index >= 0)
            {
                base.List.RemoveAt(index);
                int num3;
                if (relativeTab != null)
                {
                    num3 = base.List.IndexOf(relativeTab);
                }
                else
                {
                    num3 = -1;
                }
                // When the relative tab is missing or null, "After" puts the tab at the front and
                // any other position puts it at the end.
                int index2 = relativePosition == MonoRelativePosition.After ? ((num3 < 0) ? 0 : (num3 + 1)) : ((num3 >= 0) ? num3 : base.List.Count);
                base.List.Insert(index2, tabToMove);
            }
        }

        /// <summary>
        /// The tab's stored list index and list object are updated first. If the tab is found at a
        /// different valid position, it is moved there; for example, a tab at 4 with listIndex 1 is
        /// removed from 4 and inserted at 1.
        /// </summary>
        internal void ResetTabListInfo(MonoTab tab, int listIndex, object listObject)
        {
            tab.ResetListIndex(listIndex, listObject);
            int num = IndexOf(tab);
            if (((num >= 0) && (listIndex >= 0)) && (num != listIndex))
            {
                List.RemoveAt(num);
                List.Insert(listIndex, tab);
            }
        }

        /// <summary>
        /// Reorders the tabs to follow boundList. Each bound item is hashed by its comparison
        /// object, and each tab is looked up by its own list object. Matching tabs are placed at
        /// their bound index and get their index and object updated. Tabs that match nothing, or
        /// that lose a slot to a later tab, lose their change handler. If any bound item has a null
        /// comparison object, nothing is changed.
        /// </summary>
        internal void SyncTabOrder(IList boundList)
        {
            if ((boundList != null) && (boundList.Count >= 1))
            {
                int num3;
                // Keys and values are the same holder, so looking up a new holder returns the
                // stored one with the bound list index and original list object.
                Hashtable comparer = new Hashtable(boundList.Count, 0.9f);
                bool flag = true;
                for (num3 = 0; num3 < boundList.Count; num3++)
                {
                    object obj2 = boundList[num3];
                    object objectForTabComparison = this.GetObjectForTabComparison(obj2);
                    if (objectForTabComparison == null)
                    {
                        flag = false;
                        break;
                    }
                    ListObjectHolder holder = new ListObjectHolder(obj2, objectForTabComparison, num3);
                    comparer[holder] = holder;
                }
                if (flag)
                {
                    MonoTab[] tabArray = new MonoTab[boundList.Count];
                    int num2 = 0;
                    this.m_visibleTabsCount = 0;
                    ArrayList tabsInvalid = new ArrayList();
                    for (num3 = 0; num3 < base.List.Count; num3++)
                    {
                        MonoTab tab = (MonoTab)base.List[num3];
                        ListObjectHolder holder2 = null;
                        if ((tab != null) && (tab.ListObject != null))
                        {
                            object listObject = tab.ListObject;
                            object objectForTabComparisonAgain = this.GetObjectForTabComparison(listObject);
                            if (objectForTabComparisonAgain != null)
                            {
                                // The probe carries the tab's old list index, but holder equality
                                // ignores the index, so the match depends only on the comparison
                                // object.
                                holder2 = (ListObjectHolder)comparer[new ListObjectHolder(listObject, objectForTabComparisonAgain, tab.ListIndex)];
                            }
                        }
                        if (holder2 == null)
                        {
                            if (tab != null)
                            {
                                tabsInvalid.Add(tab);
                            }
                            this.List[num3] = null;
                        }
                        else
                        {
                            int listIndex = holder2.ListIndex;
                            // When two tabs match the same bound item, the later tab takes the
                            // slot and the earlier one is dropped as invalid.
                            if ((tabArray[listIndex] != null) && (tabArray[listIndex] != tab))
                            {
                                tabsInvalid.Add(tabArray[listIndex]);
                            }
                            num2++;
                            tabArray[listIndex] = tab;
                            tab.InternalSetListIndex(listIndex);
                            tab.InternalSetListObject(holder2.ListObject);
                            this.List[num3] = null;
                        }
                    }
                    if (((tabsInvalid.Count > 0) || (num2 != boundList.Count)) || (num2 != this.List.Count))
                    {
                        for (num3 = 0; num3 < this.List.Count; num3++)
                        {
                            MonoTab item = (MonoTab)this.List[num3];
                            if (item != null)
                            {
                                tabsInvalid.Add(item);
                            }
                        }
                    }
                    // The list is rebuilt from scratch in bound order, and the visible count is
                    // recounted while adding.
                    this.List.Clear();
                    this.List.Capacity = tabArray.Length;
                    for (num3 = 0; num3 < tabArray.Length; num3++)
                    {
                        // A bound slot with no matching tab yet is skipped.
                        if (tabArray[num3] == null)
                        {
                            continue;
                        }
                        if (tabArray[num3].VisibleResolved)
                        {
                            this.m_visibleTabsCount++;
                        }
                        this.List.Add(tabArray[num3]);
                    }
                    for (num3 = 0; num3 < tabsInvalid.Count; num3++)
                    {
                        MonoTab onj = (MonoTab)tabsInvalid[num3];
                        onj.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(SubObjectPropChangeHandler);
                    }
                }
            }
        }

        // Properties
        object IList.this[int index]
        {
            get => GetItem(index);
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException();
                }
                // The value is checked before anything is removed, so an invalid value throws
                // without changing the collection. The replacement then goes to the same index
                // through the normal insert path.
                MonoTab tabFromObject = this.GetTabFromObject(value);
                this.RemoveAt(index);
                this.InsertTabHelper(index, tabFromObject);
            }
        }

        public MonoTab this[string key]
        {
            get
            {
                return (MonoTab)this.GetItem(key);
            }
        }

        public MonoTab this[int index]
        {
            get
            {
                return (MonoTab)this.GetItem(index);
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                // True only while bound and outside design mode; the add, insert and remove paths
                // throw NotSupportedException when it is true.
                return (IsBound && !this.TabControl.IsDesignMode);
            }
        }

        public MonoTabControlBase TabControl
        {
            get
            {
                return this.m_owningControl;
            }
        }

        internal int CountInternal
        {
            get
            {
                return this.List.Count;
            }
        }

        private static bool IsBound
        {
            get
            {
                return false;
            }
        }

        protected override int InitialCapacity
        {
            get
            {
                return this.m_initialCapacity;
            }
        }

        /// <summary>
        /// Default capacity is 20 unless the capacity constructor replaces it.
        /// </summary>
        private readonly int m_initialCapacity = 20;

        // Nested Types
        public class TabEnumerator : DisposableObjectEnumeratorBase
        {
            internal TabEnumerator(MonoTabsCollection tabs) : base(tabs) { }

            /// <summary>
            /// Typed view of the base enumerator's Current, cast to MonoTab.
            /// </summary>
            public MonoTab Current
            {
                get
                {
                    return (MonoTab)((IEnumerator)this).Current;
                }
            }
        }

        /// <summary>
        /// Wraps a bound item for the hash table. Hashing and equality use only the comparison
        /// object, with equality by reference, while ListIndex and ListObject carry data along.
        /// </summary>
        private class ListObjectHolder
        {
            private readonly object ComparisionListObject;
            internal readonly int ListIndex = -1;
            internal readonly object ListObject;

            internal ListObjectHolder(object listObject, object comparisionListObject, int listIndex)
            {
                this.ListIndex = listIndex;
                this.ListObject = listObject;
                this.ComparisionListObject = comparisionListObject;
            }

            public override int GetHashCode()
            {
                return this.ComparisionListObject.GetHashCode();
            }

            public override bool Equals(object o)
            {
                ListObjectHolder holder = o as ListObjectHolder;
                if (holder == null)
                {
                    return false;
                }
                // Reference equality: two holders match only when they wrap the very same
                // comparison object, such as one DataRow reached through different views.
                return (holder.ComparisionListObject == this.ComparisionListObject);
            }
        }
    }
}
