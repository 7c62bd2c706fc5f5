using System;
using System.Data;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Typed reads of the fields of a data row; an empty (DBNull) field gives the type's default.
    /// </summary>
    public static class SvodDataRowExtensions
    {
        /// <summary>The field's value converted to <typeparamref name="T"/>; default when empty.</summary>
        public static T GetValue<T>(this DataRow row, string columnName)
        {
            var value = row[columnName];
            if (value == null || value is DBNull)
                return default(T);
            if (value is T typed)
                return typed;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type);
        }

        /// <summary>The field's value as text; an empty string when empty.</summary>
        public static string GetString(this DataRow row, string columnName)
        {
            return Convert.ToString(row[columnName]);
        }
    }
}
