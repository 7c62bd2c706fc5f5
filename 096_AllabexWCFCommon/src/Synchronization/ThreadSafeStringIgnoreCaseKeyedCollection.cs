using System;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Allabex.WCF.Common.Synchronization
{
    /// <summary>
    /// Thread-safe collection whose items are found by a text key ignoring letter case; each item
    /// names its key through a public GetKey() method returning a string.
    /// </summary>
    [Serializable]
    public class ThreadSafeStringIgnoreCaseKeyedCollection<T> : ThreadSafeCollection<T> where T : class
    {
        public ThreadSafeStringIgnoreCaseKeyedCollection()
        {
            Items = new KeyedItems();
        }

        /// <summary>
        /// The item with the key, or null when there is none.
        /// </summary>
        public T this[string key]
        {
            get
            {
                lock (SyncRoot)
                    return ((KeyedItems)Items).Contains(key) ? ((KeyedItems)Items)[key] : null;
            }
        }

        public bool Contains(string key)
        {
            lock (SyncRoot) return ((KeyedItems)Items).Contains(key);
        }

        public bool Remove(string key)
        {
            lock (SyncRoot) return ((KeyedItems)Items).Remove(key);
        }

        [Serializable]
        private sealed class KeyedItems : KeyedCollection<string, T>
        {
            private static readonly MethodInfo getKeyMethod = typeof(T).GetMethod("GetKey", Type.EmptyTypes);

            public KeyedItems()
                : base(StringComparer.OrdinalIgnoreCase)
            {
            }

            protected override string GetKeyForItem(T item)
            {
                return (string)getKeyMethod.Invoke(item, null);
            }
        }
    }
}
