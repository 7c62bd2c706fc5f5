/*
 * Wraps a plain dictionary so that several threads can share it, with every member locking one
 * private object. Members that hand data out (Keys, Values, the enumerator) copy it under the lock
 * and return the copy, so the caller can walk it without holding the lock. Entries keep the plain
 * dictionary's order, not insertion order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// A dictionary that several threads may read and fill at once: every call takes the same lock,
    /// and enumeration walks a copy taken under the lock.
    /// </summary>
    public class SynchronizedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> m_items = new Dictionary<TKey, TValue>();
        /// <summary>
        /// The one lock of the instance. It is private, so only these members take it.
        /// </summary>
        private readonly object m_syncRoot = new object();

        public TValue this[TKey key]
        {
            get { lock (m_syncRoot) return m_items[key]; }
            set { lock (m_syncRoot) m_items[key] = value; }
        }

        public ICollection<TKey> Keys
        {
            // Returns a new list copied under the lock; later changes to the dictionary do not
            // show in it.
            get { lock (m_syncRoot) return m_items.Keys.ToList(); }
        }

        public ICollection<TValue> Values
        {
            get { lock (m_syncRoot) return m_items.Values.ToList(); }
        }

        public int Count
        {
            get { lock (m_syncRoot) return m_items.Count; }
        }

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            lock (m_syncRoot) m_items.Add(key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            // Delegates to Add(TKey, TValue), which takes the lock itself.
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Adds all pairs under one lock; a key already present throws as <see cref="Add(TKey, TValue)"/> does.
        /// </summary>
        public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            // Materializes the caller's sequence before locking, so its enumeration runs outside
            // the lock. If a key repeats, Add throws, and the pairs added before it stay.
            var pairs = items.ToList();
            lock (m_syncRoot)
            {
                foreach (var pair in pairs)
                    m_items.Add(pair.Key, pair.Value);
            }
        }

        public void Clear()
        {
            lock (m_syncRoot) m_items.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (m_syncRoot) return ((ICollection<KeyValuePair<TKey, TValue>>)m_items).Contains(item);
        }

        public bool ContainsKey(TKey key)
        {
            lock (m_syncRoot) return m_items.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // The array must have room from arrayIndex on; the plain dictionary's CopyTo checks
            // this while the lock is held.
            lock (m_syncRoot) ((ICollection<KeyValuePair<TKey, TValue>>)m_items).CopyTo(array, arrayIndex);
        }

        public bool Remove(TKey key)
        {
            lock (m_syncRoot) return m_items.Remove(key);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            lock (m_syncRoot) return ((ICollection<KeyValuePair<TKey, TValue>>)m_items).Remove(item);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (m_syncRoot) return m_items.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            List<KeyValuePair<TKey, TValue>> copy;
            // Copies under the lock and returns the copy's enumerator. Writers may change the
            // dictionary during a foreach without breaking it, and the loop sees the state as of
            // this call.
            lock (m_syncRoot) copy = m_items.ToList();
            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
