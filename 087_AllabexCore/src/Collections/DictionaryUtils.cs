using System;
using System.Collections.Generic;
using System.Globalization;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// Reading the values of the dictionaries the selections and views pass (field name -> value).
    /// </summary>
    public static class DictionaryUtils
    {
        /// <summary>
        /// The value under <paramref name="key"/> as a <typeparamref name="T"/> (a value of another
        /// simple type is converted); <paramref name="defaultValue"/> when the key is not there or its
        /// value is empty (null, DBNull).
        /// </summary>
        public static T GetValue<TKey, TValue, T>(IDictionary<TKey, TValue> dictionary, TKey key, T defaultValue = default(T))
        {
            TValue value;
            if (dictionary == null || !dictionary.TryGetValue(key, out value))
                return defaultValue;
            object raw = value;
            if (raw == null || raw is DBNull)
                return defaultValue;
            if (raw is T)
                return (T)raw;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }
    }
}
