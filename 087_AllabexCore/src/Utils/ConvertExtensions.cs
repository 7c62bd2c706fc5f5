using System;

namespace Allabex.Core
{
    /// <summary>
    /// Conversions of values read from data rows and JSON.
    /// </summary>
    public static class ConvertExtensions
    {
        /// <summary>
        /// The value as an integer; 0 for no value.
        /// </summary>
        public static int ConvertToInt(this object value)
        {
            return Allabex.Core.Utils.Utils.ConvertToInt(value);
        }

        /// <summary>
        /// The enumeration member named by the text (or given by its number), ignoring case.
        /// </summary>
        public static T ConvertToEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
