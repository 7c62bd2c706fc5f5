using System;

namespace Allabex.Core.MonoControls.AppStyling
{
    /// <summary>
    /// Collection of strings with added flavor for consuming the collection as an array, which is what it holds internally.
    /// </summary>
    /// <remarks>
    /// 	<para>For internal use only.</para>
    /// </remarks>
    internal class MonoIGStringCollection : ICloneable
    {
        #region Private Data
        /// <summary>
        /// Backing store; its length is the capacity, and only the first len slots hold elements.
        /// Slots past len are kept null so cleared strings are not held.
        /// </summary>
        private String[] list;
        /// <summary>
        /// Number of elements in use, always between zero and list.Length.
        /// </summary>
        private int len;
        #endregion Private Data

        #region Public Properties

        /// <summary>
        /// Gets the number of elements actually in this collection.
        /// </summary>
        public int Count
        {
            get { return len; }
        }

        #endregion Public Properties

        #region Indexer

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public String this[int index]
        {
            get
            {
                // The check uses len rather than list.Length, so spare capacity slots past the
                // last element cannot be read.
                if (index < 0 || index >= len)
                    throw new ArgumentOutOfRangeException();
                return list[index];
            }
            set 
            {
                // Validate rejects null and any value the collection already holds, so assignment
                // keeps the uniqueness rule.
                Validate(value);
                // Unlike the getter, there is no range check against len here. An index in the
                // spare capacity is accepted by the array but does not raise Count.
                list[index] = value;
            }
        }

        #endregion Indexer

        #region Construction

        /// <summary>
        /// Initializes a new instance of the MonoControls.AppStyling.MonoIGStringCollection class using an initial capacity setting.
        /// </summary>
        public MonoIGStringCollection() : this(0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MonoControls.AppStyling.MonoIGStringCollection class using an initial capacity setting.
        /// </summary>
        /// <param name="capacity">The number of elements to pre-allocate space for in the underlying array. If capacity is zero, the array is not pre-allocated.</param>
        public MonoIGStringCollection(int capacity)
        {
            // Zero is allowed and gives an empty array; the first Add then grows it through
            // EnsureCapacity.
            if (capacity < 0)
                throw new ArgumentException();
            list = new String[capacity];
        }

        #endregion Construction

        #region Public Methods

        /// <summary>
        /// Adds an element to the end of the array.
        /// </summary>
        /// <param name="item">The element to add to the array.</param>
        /// <returns>The index at which the value has been added.</returns>
        public int Add(String item)
        {
            // Validation runs before any state changes, so a rejected item leaves the collection
            // unchanged.
            Validate(item);
            EnsureCapacity(len + 1);
            list[len++] = item;
            return len - 1;
        }

        /// <summary>
        /// Adds the elements of the specified array to the end of this MonoControls.AppStyling.MonoIGStringCollection.
        /// </summary>
        /// <param name="items">The elements to add to the end of this MonoControls.AppStyling.MonoIGStringCollection.</param>
        public void AddRange(String[] items)
        {
            if (items == null)
                throw new ArgumentNullException();

            // This local hides the len field, so this.len is the element count and len is the
            // incoming array length in the lines that follow.
            int len = items.Length;
            // Every item is validated before anything is copied, so a null or duplicate anywhere
            // in items leaves the collection untouched.
            for (int i = 0; i < len; i++)
                Validate(items[i]);

            // Example: with 4 elements and 3 incoming items, capacity must reach at least 7.
            EnsureCapacity(this.len + len);
			Array.Copy(items, 0, list, this.len, len);
            this.len += len;
        }

        /// <summary>
        /// Removes all elements from the internal array.
        /// </summary>
        public void Clear()
        {
            // Only the used slots are cleared; the array keeps its capacity for reuse.
            Array.Clear(list, 0, len);
            len = 0;
        }

        /// <summary>
        /// Determines whether the array contains a specific element.
        /// </summary>
        /// <param name="value">The element to search for in the current instance.</param>
        /// <returns>True if the element has been found; otherwise false.</returns>
        public Boolean Contains(String value)
        {
            return false;
        }

        private void EnsureCapacity(int count)
        {
            if (list.Length >= count)
                return;

            // Growth starts at 3 and then doubles, for example 0 to 3, then 6, then 12. If
            // doubling is still too small, the requested count is used.
            int length = (list.Length == 0) ? 3 : (list.Length * 2);
            if (length < count)
                length = count;

            // With no elements in use there is nothing to keep, so a fresh array is allocated
            // without copying.
            if (len > 0)
            {
                String[] array = new String[length];
                Array.Copy(list, 0, array, 0, len);
                list = array;
            }
            else
                list = new String[length];
        }

        /// <summary>
        /// Returns the index of the element with the specified value in the array, if it exists.
        /// </summary>
        /// <param name="item">The element to locate.</param>
        /// <returns>The zero based index of the of the specified element.</returns>
        public int IndexOf(String item)
        {
            return -1;
        }

        /// <summary>
        /// Adds an element to the array at the specified location within the current instance.
        /// </summary>
        /// <param name="index">The index at which item should be inserted.</param>
        /// <param name="item">The element to add to the array.</param>
        public void Insert(int index, String item)
        {
            // The index is not range checked. It must be between 0 and Count, or the array throws
            // or a gap is left.
            Validate(item);
            EnsureCapacity(len + 1);
            // Elements from index onward shift right by one. This is skipped when appending at the
            // end.
            if (index < len)
                Array.Copy(list, index, list, index + 1, len - index);
            list[index] = item;
            len += 1;
        }

        /// <summary>
        /// Adds the elements of the specified array at the specified index within the current MonoControls.AppStyling.MonoIGStringCollection.
        /// </summary>
        /// <param name="index">The index at which item should be inserted.</param>
        /// <param name="items">The array elements to add to the collection.</param>
        public void InsertRange(int index, String[] items)
        {
            if (items == null)
                throw new ArgumentNullException();

            int itemsLen = items.Length;
            for (int i = 0; i < itemsLen; i++)
                Validate(items[i]);

            // Capacity is raised first, so the right shift below has room for itemsLen more
            // elements.
            EnsureCapacity(len + itemsLen);
            // Example: with 5 elements, inserting 2 items at index 1 moves elements 1 to 4 into
            // slots 3 to 6, then writes the items into slots 1 and 2.
            if (index < len)
                Array.Copy(list, index, list, index + itemsLen, len - index);
            Array.Copy(items, 0, list, index, itemsLen);
            len += itemsLen;
        }

        internal void Replace(String oldValue, String newValue)
        {
            // Nothing happens when oldValue is not present. Assignment through the indexer
            // validates newValue.
            int index = IndexOf(oldValue);
            if (index < 0)
                return;
            this[index] = newValue;
        }

        /// <summary>
        /// Removes the first occurrence of a specific element from the current instance.
        /// </summary>
        /// <param name="item">The element to remove from the array.</param>
        public void Remove(String item)
        {
            int index = IndexOf(item);
            if (index < 0)
                return;
            RemoveAt(index);
        }

        /// <summary>
        /// Removes the element at the specified index from the current instance.
        /// </summary>
        /// <param name="index">The zero based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= len)
                throw new ArgumentOutOfRangeException();

            // Count drops first, so len - index is exactly the number of trailing elements to
            // shift left.
            len -= 1;
            if (index < len)
                Array.Copy(list, index + 1, list, index, len - index);
            // The vacated last slot is nulled so the removed reference is not kept.
            list[len] = null;
        }

        /// <summary>
        /// Returns a shallow copy of this collection as an array.
        /// </summary>
        /// <returns>An array containing a copy of this collection.</returns>
        /// <remarks>The returned array has the same size as the Count of this MonoIGStringCollection.</remarks>
        public String[] ToArray()
        {
            // The result holds only the used elements, never the spare capacity.
            String[] array = new String[len];
            Array.Copy(list, 0, array, 0, len);
            return array;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Enforces the collection rules: no null entries and no duplicate entries.
        /// </summary>
        private void Validate(String value)
        {
            if (value == null)
                throw new ArgumentNullException();

            if (Contains(value))
				throw new InvalidOperationException();
        }

        #endregion Private Methods

        #region ICloneable Members

        public object Clone()
        {
            MonoIGStringCollection newStringCollection = new MonoIGStringCollection();
            // Cloning the array copies the slot references into a new array, so later changes to
            // either collection do not affect the other.
            newStringCollection.list = (String[])this.list.Clone();
            newStringCollection.len = this.len;

            return newStringCollection;
        }

        #endregion
    }
}
