using System;
using System.Collections.Generic;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// Reading and writing the values of the parameter dictionaries (name -> value) the views and
    /// selections pass (called plain or as extensions).
    /// </summary>
    public static class DictionaryHelper
    {
        /// <summary>
        /// The value under <paramref name="key"/> as a number (the key must be there).
        /// </summary>
        public static int GetIntValue(this IDictionary<string, object> dictionary, string key)
        {
            return Convert.ToInt32(dictionary[key]);
        }

        /// <summary>
        /// The value under <paramref name="key"/> as text (the key must be there; null for no value).
        /// </summary>
        public static string GetStringValue(this IDictionary<string, object> dictionary, string key)
        {
            return Convert.ToString(dictionary[key]);
        }

        /// <summary>
        /// The value under <paramref name="key"/> as a byte (the key must be there).
        /// </summary>
        public static byte GetByteValue(this IDictionary<string, object> dictionary, string key)
        {
            return Convert.ToByte(dictionary[key]);
        }

        /// <summary>
        /// Sets the value under <paramref name="key"/>, replacing the one that stands there.
        /// </summary>
        public static void AddOrReplace(this IDictionary<string, object> dictionary, string key, object value)
        {
            dictionary[key] = value;
        }

        /// <summary>
        /// The value under <paramref name="key"/> when it is there and is a <typeparamref name="T"/>;
        /// otherwise <paramref name="defaultValue"/>.
        /// </summary>
        public static T GetValueOrDefault<T>(IDictionary<string, object> dictionary, string key, T defaultValue)
        {
            object value;
            if (dictionary != null && dictionary.TryGetValue(key, out value) && value is T)
                return (T)value;
            return defaultValue;
        }

        /// <summary>
        /// The value under <paramref name="key"/>; null when the key is not there.
        /// </summary>
        public static object GetDictionaryValue(this IDictionary<string, object> dictionary, string key)
        {
            object value;
            return dictionary.TryGetValue(key, out value) ? value : null;
        }
    }
}
