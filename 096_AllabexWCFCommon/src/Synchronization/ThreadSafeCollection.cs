/*
 * Every member that touches the inner Items collection takes the lock on one private object.
 * SyncRoot exposes that object so callers can hold it across several calls, such as a Contains
 * followed by an Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Allabex.WCF.Common.Synchronization
{
    /// <summary>
    /// Collection whose every access to Items is made under SyncRoot; derived classes may swap
    /// Items for a keyed collection. Enumeration walks a copy taken under the lock.
    /// </summary>
    [Serializable]
    public class ThreadSafeCollection<T> : ICollection<T>
    {
        private readonly object syncRoot = new object();

        public ThreadSafeCollection()
        {
            Items = new Collection<T>();
        }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        /// <summary>
        /// The keyed derived class replaces this in its own constructor, which runs after the one
        /// here, so the plain Collection created there is discarded.
        /// </summary>
        protected Collection<T> Items { get; set; }

        public int Count
        {
            get { lock (SyncRoot) return Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            lock (SyncRoot) Items.Add(item);
        }

        public bool Remove(T item)
        {
            lock (SyncRoot) return Items.Remove(item);
        }

        public bool Contains(T item)
        {
            lock (SyncRoot) return Items.Contains(item);
        }

        public void Clear()
        {
            lock (SyncRoot) Items.Clear();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (SyncRoot) Items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> copy;
            // Copying under the lock lets the caller enumerate without holding it. Changes made
            // later neither show in nor break the running enumeration.
            lock (SyncRoot) copy = new List<T>(Items);
            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
