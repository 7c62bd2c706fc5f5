/*
 * Keeps an explorer bar's groups in a keyed list where keys must be unique and may be empty. Adds
 * and inserts pass through AddHelper or InsertHelper. Each raises the cancelable GroupAdding and
 * then GroupAdded on the owning bar when one is set, subscribes to the group's property changes
 * and raises a Groups change. Removals pass through RemoveHelper, which follows the same pattern
 * with GroupRemoving and GroupRemoved. It also destroys the group's container control and clears
 * the active state. Property changes from member groups are forwarded as Groups changes. Sort and
 * InternalReorder rearrange the list directly, without these events.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Allabex.Core.MonoControls.ExplorerBar
{
    using Gtk;
    using Gdk;
    using Allabex.Core.MonoControls.Shared;


    /// <summary>
    /// Collection of the groups of an explorer bar.
    /// </summary>
    public class MonoExplorerBarGroupsCollection : KeyedSubObjectsCollectionBase, IList
    {
        #region Member Variables

        /// <summary>
        /// The owning bar may be null. In that case no adding or removing events are raised and
        /// nothing can cancel. Initialize replaces this value.
        /// </summary>
        MonoExplorerBar m_explorerBar;	

        #endregion Member Variables

        #region Constructor

        public MonoExplorerBarGroupsCollection(MonoExplorerBar explorerBar)
        {
            m_explorerBar = explorerBar;
        }

        #endregion Constructor

        #region Base KeyedSubObjectsCollectionBase implementation

        #region Private members: set backing fields into KeyedSubObjectsCollectionBase

        // Initial array size
        private int m_initialCapacity = 10;
        bool IList.IsFixedSize
        {
            get
            {
                return false;
            }
        }

        #endregion Private members: set backing fields into KeyedSubObjectsCollectionBase

        #region Protected members: shadow and/or implement members in KeyedSubObjectsCollectionBase

        /// <summary>
        /// Handed to the base class as the starting size of its storage. The value is 10.
        /// </summary>
        protected override int InitialCapacity
        {
            get
            {
                return this.m_initialCapacity;
            }
        }

        public override bool AllowDuplicateKeys
        {
            get
            {
                return false;
            }
        }
        public override bool AllowEmptyKeys
        {
            get
            {
                return true;
            }
        }

        public MonoExplorerBar ExplorerBar
        {
            get
            {
                return m_explorerBar;
            }
        }

        /// <summary>
        /// The typed indexers use 'as', so a stored item that is not a group comes back as null
        /// rather than throwing.
        /// </summary>
        public MonoExplorerBarGroup this[int index]
        {
            get
            {
                return GetItem(index) as MonoExplorerBarGroup;
            }
        }

        public MonoExplorerBarGroup this[string key]
        {
            get
            {
                return GetItem(key) as MonoExplorerBarGroup;
            }
        }


        object IList.this[int index]
        {
            get
            {
                return GetItem(index);
            }
            set
            {
                // Replacing an item through IList is refused. Use Remove and Insert instead, which
                // raise the group events.
                throw new System.NotSupportedException("LE_V2_Exception_11");
            }
        }

        #endregion Protected members: shadow and/or implement members in KeyedSubObjectsCollectionBase
        #endregion Base KeyedSubObjectsCollectionBase implementation

        // SubObjectProperties
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #region Public Methods

        public MonoExplorerBarGroup Add()
        {
            // A group added with no key gets string.Empty, which AllowEmptyKeys permits.
            return Add(string.Empty);
        }

        public int Add(MonoExplorerBarGroup group)
        {
            // Null is rejected here. The return value is the new index, or -1 when a GroupAdding
            // handler cancelled.
            if (group == null) throw new ArgumentException("LE_V2_Exception_6");

            return AddHelper(group);
        }

        public MonoExplorerBarGroup Add(string key)
        {
            MonoExplorerBarGroup group = new MonoExplorerBarGroup(key);
            int newItemIndex = AddHelper(group);
            // A null result means the add was cancelled by a GroupAdding handler.
            return (newItemIndex > -1) ? group : null;
        }

        public MonoExplorerBarGroup Add(string key, string text)
        {
            MonoExplorerBarGroup group = new MonoExplorerBarGroup(key);
            // Text is set before AddHelper, so GroupAdding handlers already see it.
            group.Text = text;
            int newItemIndex = AddHelper(group);
            return (newItemIndex > -1) ? group : null;
        }

        public void AddRange(MonoExplorerBarGroup[] groups)
        {
            // Null entries are skipped. A cancelled add is ignored silently, and each group that
            // is added raises its own Groups notification.
            foreach (MonoExplorerBarGroup group in groups)
            {
                if (group != null)
                    AddHelper(group);
            }
        }

        public void Clear()
        {
            MonoExplorerBar bar = ExplorerBar;
            // The loop runs from the last index down. Removing index i then never shifts the items
            // still to be visited. For example, with three groups it removes 2, then 1, then 0.
            for (int i = Count - 1; i >= 0; i--)
            {
                MonoExplorerBarGroup group = this[i];
                if (bar != null)
                {
                    // Unlike RemoveHelper, Clear raises no GroupRemoving or GroupRemoved events
                    // and cannot be cancelled. Containers are destroyed only when a bar is
                    // attached.
                    group.DestroyContainerControl();
                }
                group.SubObjectPropChanged -= SubObjectPropChangeHandler;
                InternalRemove(i);
            }

            if (bar != null)
                bar.OnGroupsCollectionCleared();

            // Only one Groups notification is raised, after the whole list is empty and the bar
            // has been told.
            NotifyPropChange(PropertyIds.Groups);
        }


        public void CollapseAll()
        {
            // Without a bar this does nothing. Expanded is written only on groups that differ, so
            // groups already collapsed get no redundant set.
            if (m_explorerBar != null)
            {
                foreach (MonoExplorerBarGroup group in this)
                {
                    if (group.Expanded == true)
                    {
                        group.Expanded = false;
                    }
                }
            }
        }


        public void ExpandAll()
        {
            if (m_explorerBar != null)
            {
                foreach (MonoExplorerBarGroup group in this)
                {
                    if (group.Expanded == false)
                        group.Expanded = true;
                }
            }
        }

        /// <summary>
        /// Returns an enumerator over the groups of the collection.
        /// </summary>
        /// <returns></returns>
        public MonoExplorerBarGroupEnumerator GetEnumerator()
        {
            // Returns the typed enumerator, so foreach over this collection yields
            // MonoExplorerBarGroup.
            return new MonoExplorerBarGroupEnumerator(this);
        }

        public MonoExplorerBarGroup Insert(
            int index)
        {
            // No key is passed here, so the group's key is whatever its parameterless constructor
            // gives.
            MonoExplorerBarGroup item = new MonoExplorerBarGroup();
            int newItemIndex = InsertHelper(item, index);
            // Null here means a GroupAdding handler cancelled the insert.
            return (newItemIndex > -1) ? item : null;
        }

        public MonoExplorerBarGroup Insert(
            int index,
            string key)
        {
            MonoExplorerBarGroup item = new MonoExplorerBarGroup(key);
            int newItemIndex = InsertHelper(item, index);
            return (newItemIndex > -1) ? item : null;
        }

        public MonoExplorerBarGroup Insert(
            int index,
            string key,
            string text)
        {
            // The object initializer sets Text before InsertHelper raises GroupAdding.
            MonoExplorerBarGroup item = new MonoExplorerBarGroup(key) { Text = text };
            int newItemIndex = InsertHelper(item, index);
            return (newItemIndex > -1) ? item : null;
        }

        public void Insert(
            int index,
            MonoExplorerBarGroup group)
        {
            // Returns nothing, so a caller of this overload cannot tell that a GroupAdding handler
            // cancelled the insert.
            if (group == null) throw new ArgumentException("LE_V2_Exception_7");
            InsertHelper(group, index);
        }

        public void Remove(MonoExplorerBarGroup group)
        {
            // This overload always destroys the group's container control.
            Remove(group, true);
        }

        public void Remove(
            MonoExplorerBarGroup group,
            bool disposeContainer)
        {
            if (group == null) throw new ArgumentException("LE_V2_Exception_8");
            RemoveHelper(group, disposeContainer);
        }

        public void RemoveAt(int index)
        {
            RemoveAt(index, true);
        }

        public void RemoveAt(
            int index,
            bool disposeContainer)
        {
            // The valid range is 0 to Count - 1. With three groups, 0, 1 and 2 pass, while -1 and
            // 3 throw.
            if (index < 0 || index > Count - 1)
                throw new ArgumentException("LE_V2_Exception_9");

            // The range check already passed, so a null here means the stored item is not a group.
            MonoExplorerBarGroup group = GetItem(index) as MonoExplorerBarGroup;

            if (group == null)
                throw new ArgumentException("LE_V2_Exception_10");

            RemoveHelper(group, disposeContainer);
        }

        public void Sort(MonoSortOrder sortOrder)
        {
            // MonoSortOrder.None leaves the order unchanged and builds no comparer.
            if (sortOrder != MonoSortOrder.None)
            {
                IComparer comparer = new DefaultSortComparer(sortOrder);
                Sort(comparer);
            }
        }

        public void Sort(IComparer comparer)
        {
            if (comparer == null)
                throw new ArgumentNullException("comparer");

            // Sorts the base list in place. No GroupAdding or removing events and no Groups
            // notification are raised.
            List.Sort(comparer);
        }

        #endregion Public Methods

        #region Private/Internal Methods

        public void Reposition(
            MonoExplorerBarGroup group,
            int index)
        {
            ChangeIndexOf(group, index);
        }

        internal int AddHelper(MonoExplorerBarGroup group)
        {
            // Cancel starts as false. Without a bar no event fires, so the add always goes ahead.
            MonoCancelableGroupEventArgs cancelArgs = new MonoCancelableGroupEventArgs(group, false);

            if (ExplorerBar != null)
            {
                if (group != null)
                    ExplorerBar.FireEvent(MonoExplorerBarEventIds.GroupAdding, cancelArgs);
            }

            // do not add
            if (cancelArgs.Cancel == false)
            {
                // The index comes from the base class and is what the public Add overloads return.
                int index = InternalAdd(group);

                if (ExplorerBar != null)
                {
                    // Notify the bar that the group has been added
                    if (group != null)
                    {
                        // GroupAdded fires only after the group is stored, so handlers can already
                        // find it in the collection.
                        ExplorerBar.FireEvent(MonoExplorerBarEventIds.GroupAdded, new MonoGroupEventArgs(group));

                        if (ExplorerBar.Groups.Count == 0)
                        {
                            ExplorerBar.ActiveGroup = group;
                        }
                    }
                }
                // Subscribing here makes each later property change of the group come back through
                // OnSubObjectPropChanged as a Groups change.
                group.SubObjectPropChanged += SubObjectPropChangeHandler;
                NotifyPropChange(PropertyIds.Groups);
                return index;
            }
            // -1 signals cancellation. The Add overloads turn it into a null group.
            return -1;
        }

        internal void ChangeIndexOf(
            MonoExplorerBarGroup group,
            int newIndex)
        {
            // The index is looked up by reference. A group that is not in this collection gives -1
            // and throws below.
            int oldIndex = IndexOf(group);

            if (group == null || oldIndex == -1)
                throw new ArgumentException("LE_V2_Exception_46");

            // Only negative indexes are rejected here. Any upper bound is left to InternalInsert.
            if (newIndex < 0)
                throw new ArgumentException("LE_V2_Exception_47");

            // do nothing if there is only one group
            if ((Count == 1))
                return;

            if (oldIndex != newIndex)
            {
                // Moving means removing the group and then inserting it at the new index. For
                // example, with A, B, C, moving A from 0 to 2 gives B, C and then B, C, A.
                InternalRemoveAt(oldIndex);
                InternalInsert(newIndex, group);
            }

            // A Groups notification is raised even when the old and new index are equal.
            NotifyPropChange(PropertyIds.Groups);
        }

        /// <summary>
        /// Called for internal initialization.
        /// </summary>
        internal void Initialize(MonoExplorerBar explorerBar)
        {
            m_explorerBar = explorerBar;

            // Each group is pointed back at this collection and subscribed again for property
            // changes.
            foreach (MonoExplorerBarGroup group in this)
            {
                group.Initialize(this);
                group.SubObjectPropChanged += SubObjectPropChangeHandler;
            }
        }

        internal int InsertHelper(
            MonoExplorerBarGroup group,
            int index)
        {
            // This follows the same steps as AddHelper. It differs in two ways: it returns the
            // requested index rather than one from the base, and it never sets ActiveGroup.
            MonoCancelableGroupEventArgs cancelArgs = new MonoCancelableGroupEventArgs(group, false);

            if (ExplorerBar != null)
            {
                if (group != null)
                    ExplorerBar.FireEvent(MonoExplorerBarEventIds.GroupAdding, cancelArgs);
            }

            // do not add
            if (cancelArgs.Cancel == false)
            {
                InternalInsert(index, group);

                if (ExplorerBar != null)
                {
                    // Notify the bar that the group has been added
                    if (group != null)
                        ExplorerBar.FireEvent(MonoExplorerBarEventIds.GroupAdded, new MonoGroupEventArgs(group));
                }
                group.SubObjectPropChanged += SubObjectPropChangeHandler;
                NotifyPropChange(PropertyIds.Groups);
                return index;
            }
            return -1;
        }

        /// <summary>
        /// Re-orders the items in the collection using the specified list of 
        /// positions. 
        /// </summary>
        /// <remarks>
        /// <p>The length of the positions parameter must be equal to the number
        /// of items in the collection. The element at each index holds the
        /// former position of the item that is placed at that index.</p>
        /// </remarks>
        /// <param name="updateDisplay">Not used.</param>
        /// <param name="newPositions">An array of integer values where the value of an element is the former position of the item placed at the index of the element.</param>
        internal bool InternalReorder(int[] newPositions, bool updateDisplay)
        {
            // We need a value in the array for each group
            if (newPositions.Length != this.Count)
                return false;

            // check to see if there are any changes in position
            bool hadPositionChanges = false;
            // Checks for the identity order (0, 1, 2, …). That order needs no work and returns
            // true at once.
            for (int i = 0; i < newPositions.Length; i++)
            {
                if (newPositions[i] != i)
                {
                    hadPositionChanges = true;
                    break;
                }
            }

            if (!hadPositionChanges)
                return true;

            ArrayList movedGroups = new ArrayList(this.Count);

            // Empties the list from the front into a snapshot in the old order. The snapshot is
            // what the new positions refer to.
            for (int count = Count; count > 0; count--)
            {
                movedGroups.Add(this[0]);
                InternalRemoveAt(0);
            }

            for (int i = 0; i < newPositions.Length; i++)
            {
                // Each slot i takes the group that was at newPositions[i]. For example, A, B, C
                // with {2, 0, 1} becomes C, A, B. The values must form a permutation of 0 to Count
                // - 1, and no events or notifications are raised.
                InternalAdd((MonoExplorerBarGroup)movedGroups[newPositions[i]]);
            }

            return true;
        }

        internal void RemoveHelper(MonoExplorerBarGroup group)
        {
            RemoveHelper(group, true);
        }

        internal void RemoveHelper(
            MonoExplorerBarGroup group,
            bool destroyContainer)
        {
            // The group is dereferenced here; Remove and RemoveAt refuse a null group.
            int groupIndex = group.Index;

            MonoCancelableGroupEventArgs cancelArgs = new MonoCancelableGroupEventArgs(group, false);

            // GroupRemoving can cancel the removal. In that case nothing below runs and the group
            // stays subscribed.
            if (ExplorerBar != null) ExplorerBar.FireEvent(MonoExplorerBarEventIds.GroupRemoving, cancelArgs);

            // do not remove
            if (cancelArgs.Cancel == false)
            {
                // The container is destroyed before the group leaves the list.
                if (destroyContainer)
                    group.DestroyContainerControl();

                InternalRemove(group);

                // Active is cleared after the group leaves the list, before GroupRemoved is
                // raised.
                if (group.Active) group.Active = false;

                if (ExplorerBar != null) 
                    ExplorerBar.FireEvent(MonoExplorerBarEventIds.GroupRemoved, new MonoGroupEventArgs(group));

                // If the bar still points at this group as active, the reference is cleared so it
                // does not outlive the removal.
                if (m_explorerBar != null && m_explorerBar.ActiveGroup == group)
                    m_explorerBar.ActiveGroup = null;

                // Unsubscribing stops later changes of the removed group from raising Groups
                // notifications here.
                group.SubObjectPropChanged -= SubObjectPropChangeHandler;
                NotifyPropChange(PropertyIds.Groups);
            }
        }

        internal void DirtyCachedHeaderHeights()
        {
        }

        protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
        {
            // Every member group change is reported as a Groups change, with the original change
            // attached.
            NotifyPropChange(PropertyIds.Groups, propChangeInfo);
        }

        #endregion Private/Internal Methods

        #region IList Members

        int IList.Add(object value)
        {
            // A null value is rejected. A value of another type throws with that type's name as
            // the message. A group goes to the typed Add, which returns -1 when cancelled.
            if (value == null) throw new ArgumentException("LE_V2_Exception_6");
            MonoExplorerBarGroup v = value as MonoExplorerBarGroup;
            if (v == null)
                throw new ArgumentException(value.GetType().Name);

            return Add(v);
        }

        void IList.Insert(int index, object value)
        {
            if (value == null) throw new ArgumentException("LE_V2_Exception_7");
            MonoExplorerBarGroup v = value as MonoExplorerBarGroup;
            if (v == null)
                throw new ArgumentException(value.GetType().Name);

            // Goes through InsertHelper, like Insert: events, subscription and change notification.
            InsertHelper(v, index);
        }

        void IList.Remove(object value)
        {
            if (value == null) throw new ArgumentException("LE_V2_Exception_8");
            MonoExplorerBarGroup v = value as MonoExplorerBarGroup;
            if (v == null)
                throw new ArgumentException(value.GetType().Name);

            // Removal through IList always destroys the group's container control.
            Remove(v);
        }

        
        #endregion

        #region MonoExplorerBarGroupEnumerator class

        /// <summary>
        /// Used for enumerating the groups of the collection
        /// </summary>
        public class MonoExplorerBarGroupEnumerator : DisposableObjectEnumeratorBase
        {
            /// <summary>
            /// Returns the type safe 'Current' item
            /// </summary>
            public MonoExplorerBarGroup Current
            {
                get
                {
                    // Casts the untyped Current from the base enumerator. It throws if the item is
                    // not a group.
                    return (MonoExplorerBarGroup)((IEnumerator)this).Current;
                }
            }
            #region Constructor

            /// <summary>
            /// Initializes a new MonoExplorerBarGroupEnumerator
            /// </summary>
            /// <param name="groups">Collection to enumerate</param>
            public MonoExplorerBarGroupEnumerator(MonoExplorerBarGroupsCollection groups)
                : base(groups)
            {
            }
            #endregion Constructor

        }
        #endregion MonoExplorerBarGroupEnumerator class

        #region DefaultSortComparer class

        /// <summary>
        /// Compares groups by TextResolved, ignoring case. Descending order negates the result.
        /// </summary>
        internal class DefaultSortComparer : IComparer
        {
            private MonoSortOrder sortOrder = MonoSortOrder.None;

            /// <summary>
            /// Initializes a new DefaultSortComparer
            /// </summary>
            /// <param name="sortOrder">Order in which items are to be sorted</param>
            internal DefaultSortComparer(MonoSortOrder sortOrder)
            {
                this.sortOrder = sortOrder;
            }

            #region IComparer Members

            /// <summary>
            /// Performs a case insensitive comparison of group text 
            /// </summary>
            /// <param name="x">Group to compare</param>
            /// <param name="y">Group to compare</param>
            /// <returns>Comparison result</returns>
            int IComparer.Compare(object x, object y)
            {
                if (this.sortOrder == MonoSortOrder.None)
                    return 0;

                MonoExplorerBarGroup xGroup = x as MonoExplorerBarGroup;
                MonoExplorerBarGroup yGroup = y as MonoExplorerBarGroup;

                // A non-group item compares as equal to anything, so its relative order is left to
                // the sort.
                if (xGroup == null || yGroup == null)
                    return 0;

                string xGroupText = xGroup.TextResolved;
                string yGroupText = yGroup.TextResolved;

                // Passing true to string.Compare ignores case, using the current culture.
                int result = string.Compare(xGroupText, yGroupText, true);

                // For example, "alpha" against "Beta" gives a negative result. Ascending keeps it,
                // so alpha comes first. Descending turns it positive, so Beta comes first.
                return (this.sortOrder == MonoSortOrder.Ascending) ? result : result * -1;
            }

            #endregion IComparer Members
        }
        #endregion DefaultSortComparer class
    }
}
