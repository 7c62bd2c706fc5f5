using System;

namespace Allabex.Svod.Utils
{
    /// <summary>
    /// Conversions of the values the views hand over.
    /// </summary>
    public static class ObjectConvertExtensions
    {
        /// <summary>The value as an int; <paramref name="defaultValue"/> when it is null or DBNull.</summary>
        public static int ToInt32(this object value, int defaultValue)
        {
            if (value == null || value == DBNull.Value)
                return defaultValue;
            return Convert.ToInt32(value);
        }
    }
}
