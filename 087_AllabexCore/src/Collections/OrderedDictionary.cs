/*
 * Keeps a dictionary whose entries enumerate in first-insertion order, by pairing a hash
 * dictionary for lookups with a list of keys for order. Every member that adds or removes a key
 * updates both, while reads go to the dictionary, and enumeration, Keys, Values and CopyTo walk
 * the key list.
 */
using System.Collections;
using System.Collections.Generic;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// A dictionary that keeps its entries in the order they were added (its Keys and Values enumerate in
    /// that order).
    /// </summary>
    public class OrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Holds the values, while m_keys holds the order; both must always contain the same keys,
        /// or enumeration will hit a missing key.
        /// </summary>
        private readonly Dictionary<TKey, TValue> m_dictionary = new Dictionary<TKey, TValue>();
        private readonly List<TKey> m_keys = new List<TKey>();

        public TValue this[TKey key]
        {
            get { return m_dictionary[key]; }
            set
            {
                // A new key is appended, and an existing key keeps its place: after adding "a" and
                // "b", setting this["a"] leaves the order a, b.
                if (!m_dictionary.ContainsKey(key))
                    m_keys.Add(key);
                m_dictionary[key] = value;
            }
        }

        public ICollection<TKey> Keys
        {
            // A read-only wrapper over the live key list, so it reflects later additions and
            // removals.
            get { return m_keys.AsReadOnly(); }
        }

        public ICollection<TValue> Values
        {
            // Builds a new list on each call, so the result is a snapshot that later changes do
            // not touch.
            get { return m_keys.ConvertAll(key => m_dictionary[key]).AsReadOnly(); }
        }

        public int Count
        {
            get { return m_keys.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(TKey key, TValue value)
        {
            // The dictionary is updated first: a duplicate key throws here, before the list is
            // touched, so the two stay in step.
            m_dictionary.Add(key, value);
            m_keys.Add(key);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            m_dictionary.Clear();
            m_keys.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)m_dictionary).Contains(item);
        }

        public bool ContainsKey(TKey key)
        {
            return m_dictionary.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            foreach (var key in m_keys)
                array[arrayIndex++] = new KeyValuePair<TKey, TValue>(key, m_dictionary[key]);
        }

        public bool Remove(TKey key)
        {
            if (!m_dictionary.Remove(key))
                return false;
            // Runs only after the dictionary has confirmed the key. It scans the list, so removing
            // costs time in proportion to Count.
            m_keys.Remove(key);
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // The pair is removed only when the stored value also equals item.Value under the
            // default equality for TValue.
            return Contains(item) && Remove(item.Key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return m_dictionary.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var key in m_keys)
                yield return new KeyValuePair<TKey, TValue>(key, m_dictionary[key]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
