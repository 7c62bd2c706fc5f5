using System;
using System.Collections.Generic;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// Helpers for collections.
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>
        /// Whether an item of the collection matches.
        /// </summary>
        public static bool Contains<T>(this IEnumerable<T> collection, Predicate<T> match)
        {
            foreach (var item in collection)
            {
                if (match(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the items to the collection; no items (null) adds nothing.
        /// </summary>
        public static void AddRange<T>(ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// A new dictionary of the same entries (a copy that later changes of the source leave as it is).
        /// </summary>
        public static Dictionary<TKey, TValue> Copy<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return new Dictionary<TKey, TValue>(dictionary);
        }
    }
}
