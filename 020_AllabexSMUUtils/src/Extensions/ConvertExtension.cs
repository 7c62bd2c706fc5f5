using System;
using System.Globalization;

namespace Allabex.SMU.Utils.Extensions
{
    /// <summary>
    /// Conversion of database values to a wanted type.
    /// </summary>
    public static class ConvertExtension
    {
        /// <summary>
        /// The value as T: null and DBNull give the default of T; nullable targets take the value of
        /// their underlying type; Guids and enums are read from their text or number; other values
        /// go through Convert with the invariant culture.
        /// </summary>
        public static T To<T>(this object value)
        {
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value == null || value is DBNull)
                return default(T);
            if (target.IsInstanceOfType(value))
                return (T)value;
            if (target == typeof(Guid))
                return (T)(object)(value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString()));
            if (target.IsEnum)
                return (T)(value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, value));
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whether the value is null, DBNull or has empty text.
        /// Generic so that in files which also import Allabex.Core.Utils the non-generic
        /// Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty (same rule) is chosen without ambiguity.
        /// </summary>
        public static bool IsNullOrDBNullOrEmpty<T>(this T value)
        {
            return value == null || value is DBNull || value.ToString().Length == 0;
        }

        /// <summary>
        /// The value as T, or <paramref name="defaultValue"/> when it is null, DBNull or has empty text.
        /// </summary>
        public static T GetValueIfNullOrDBNullOrEmpty<T>(this object value, T defaultValue)
        {
            return value.IsNullOrDBNullOrEmpty() ? defaultValue : value.To<T>();
        }

        /// <summary>
        /// The value as T, or the default of T when it is null, DBNull or has empty text.
        /// </summary>
        public static T GetDefaultIfNullOrDBNullOrEmpty<T>(this object value)
        {
            return value.GetValueIfNullOrDBNullOrEmpty(default(T));
        }
    }
}
