/*
 * Classifies filter types and column types for filter building. One group of extensions tests
 * lowercase .NET type-name strings, and the other tests the DataType2 of a column schema.
 */
using Allabex.WebNext.ListCache.SqlFilter;
using System;

namespace Allabex.WebNext.Core.List
{
    public static class FilterUtils
    {
        /// <summary>
        /// Only the three checked-state filter types return true; every other value returns false.
        /// </summary>
        public static bool IsCheckFilterType(this FilterType filterType) =>
            filterType switch
            {
                FilterType.Checked => true,
                FilterType.NotChecked => true,
                FilterType.MarkerChecked => true,

                _ => false
            };
        /// <summary>
        /// Matches are case-sensitive on lowercase full names. "system.int16", "system.int32" and
        /// "system.int64" all match through the prefix, and null gives false. Unlike the schema
        /// overload, this one counts decimal as numeric.
        /// </summary>
        public static bool IsNumeric(this string columnType)
        {
            return columnType != null && (columnType == "system.decimal" || columnType.StartsWith("system.int") || columnType == "system.byte") ;
        }
        public static bool IsString(this string columnType)
        {
            return columnType == "system.string";
        }
        public static bool IsDateTime(this string columnType)
        {
            return columnType == "system.datetime";
        }
        /// <summary>
        /// Only short, int, long and byte count here; decimal is tested separately by IsDecimal.
        /// </summary>
        public static bool IsNumeric(this Allabex.DbClient.DataSchema.ColumnSchema column)
        {
            var t = column.DataType2;
            return t == typeof(short) || t == typeof(int) || t == typeof(long) || t == typeof(byte);
        }

        public static bool IsDecimal(this Allabex.DbClient.DataSchema.ColumnSchema column)
        {
            var t = column.DataType2;
            return t == typeof(decimal);
        }

        public static bool IsString(this Allabex.DbClient.DataSchema.ColumnSchema column)
        {
            return column.DataType2 == typeof(string);
        }
        public static bool IsDateTime(this Allabex.DbClient.DataSchema.ColumnSchema column)
        {
            return column.DataType2 == typeof(DateTime);
        }

    }
}
