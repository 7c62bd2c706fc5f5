using System;
using Allabex.Core.Collections;

namespace Allabex.Svod.Utils
{
    /// <summary>
    /// Reading typed values of the parameter dictionaries the views pass.
    /// </summary>
    public static class SerializableDictionaryExtensions
    {
        /// <summary>
        /// The value under <paramref name="key"/> as a number (the key must be there).
        /// </summary>
        public static int GetIntValue(this SerializableDictionary<string> dictionary, string key)
        {
            return Convert.ToInt32(dictionary[key]);
        }

        /// <summary>
        /// The value under <paramref name="key"/> as a string (the key must be there).
        /// </summary>
        public static string GetStringValue(this SerializableDictionary<string> dictionary, string key)
        {
            return Convert.ToString(dictionary[key]);
        }
    }
}
