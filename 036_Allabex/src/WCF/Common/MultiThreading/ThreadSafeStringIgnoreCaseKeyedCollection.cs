/*
 * Thread-safe, key-addressable collection: every key-based read and write locks SyncRoot around a
 * StringIgnoreCaseKeyedCollection set as Items, so checking for a key and acting on it happen as
 * one step.
 */
using System;
using System.Collections.Generic;
using Allabex.WCF.Common.Collections;

namespace Allabex.WCF.Common.MultiThreading
{
    [Serializable]
    public class ThreadSafeStringIgnoreCaseKeyedCollection<T> : ThreadSafeCollection<T> where T : class
    {
        public ThreadSafeStringIgnoreCaseKeyedCollection()
        {
            // The casts to StringIgnoreCaseKeyedCollection below rely on Items being replaced
            // here.
            this.Items = new StringIgnoreCaseKeyedCollection<T>();
        }

        public T this[string key]
        {
            get
            {
                lock (SyncRoot)
                {
                    if (((StringIgnoreCaseKeyedCollection<T>)Items).Contains(key))
                        return ((StringIgnoreCaseKeyedCollection<T>)Items)[key];

                    // A missing key yields null instead of an exception.
                    return null;
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    // The key argument only selects the entry to remove; value is then added under
                    // whatever key the collection gives it.
                    if (((StringIgnoreCaseKeyedCollection<T>)Items).Contains(key))
                        ((StringIgnoreCaseKeyedCollection<T>)Items).Remove(key);

                    Items.Add(value);
                }
            }
        }

        public bool Contains(string key)
        {
            lock (SyncRoot)
            {
                return ((StringIgnoreCaseKeyedCollection<T>)Items).Contains(key);
            }
        }

        public bool Remove(string key)
        {
            lock (SyncRoot)
            {
                if (((StringIgnoreCaseKeyedCollection<T>)Items).Contains(key))
                    return ((StringIgnoreCaseKeyedCollection<T>)Items).Remove(key);

                return false;
            }
        }
    }
}
