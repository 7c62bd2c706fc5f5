using System;
using System.Collections.Generic;

namespace Allabex.SMU.ROI.Utils
{
    public static class CollectionsUtils
    {
        /// <summary>
        /// Добавление коллекции в существующую
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="source">Целевая коллекция</param>
        /// <param name="collection">Добавляемая коллекция</param>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> source, IDictionary<TKey, TValue> collection)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (collection == null) throw new ArgumentNullException("collection");

            // Dictionary Add throws on a key already in source, so a duplicate stops the loop
            // midway and keeps the pairs added before it.
            foreach (var item in collection)
            {
                source.Add(item.Key, item.Value);
            }
        }
    }
}
