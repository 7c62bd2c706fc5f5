/*
 * Helpers that classify values by numeric kind, give default values per type, and format .NET
 * values as SQL Server literal text. ToSqlValue formats by the value's own type when it matches
 * the requested type; on a mismatch, for example DBNull in an int column, it falls back to a
 * neutral literal for the requested type. DataRowUtils and DataTableUtils use these helpers to
 * build VALUES lists and filters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Allabex.Utilities;

namespace Allabex.SMU.Utils.Utils
{
    public static class TypeUtils
    {
        /// <summary>
        /// Shared cache of defaults per value type, guarded by a lock. It is seeded so that
        /// DateTime maps to DBNull.Value instead of DateTime.MinValue.
        /// </summary>
        private static readonly Dictionary<Type, object> DefaultValueTypes = new Dictionary<Type, object>
        {
            {typeof (DateTime), DBNull.Value},
        };

        public static T GetDefaultValue<T>()
        {
            var value = GetDefaultValue(typeof(T));
            // For DateTime the cached DBNull is not a T, so the generic form returns default(T).
            return value is T ? (T)value : default(T);
        }

        public static object GetDefaultValue(Type type)
        {
            // Reference types always default to null and are not cached.
            if (!type.IsValueType)
            {
                return null;
            }

            lock (DefaultValueTypes)
            {
                object value;
                if (DefaultValueTypes.TryGetValue(type, out value))
                {
                    return value;
                }

                // The first request for a value type creates its zero value and stores it; later
                // calls reuse it.
                value = Activator.CreateInstance(type);
                DefaultValueTypes[type] = value;

                return value;
            }
        }

        public static bool IsInteger(this object o)
        {
            return
                o is sbyte
                || o is byte
                || o is short
                || o is ushort
                || o is int
                || o is uint
                || o is long
                || o is ulong
                || o is Type type 
                  && (type == typeof(sbyte)
                      || type == typeof(byte)
                      || type == typeof(short)
                      || type == typeof(ushort)
                      || type == typeof(int)
                      || type == typeof(uint)
                      || type == typeof(long)
                      || type == typeof(ulong));
        }

        public static bool IsFloat(this object o)
        {
            return
                o is decimal || o is float || o is double
                || o is Type type && (type == typeof(decimal) || type == typeof(float) || type == typeof(double));
        }

        public static string ToSqlValue(this object o)
        {
            return ToSqlValue(o, o.GetType());
        }

        public static string ToSqlValue(this object o, Type type)
        {
            if (o == null)
            {
                return "null";
            }

            // The value's type matches the requested type, so it is formatted by its own kind.
            if (o.GetType() == type)
            {
                if (o is char || o is string || o is Guid)
                {
                    return $"'{o.ToString()?.Trim().Replace("'", "")}'";
                }

                if (o is DateTime)
                {
                    var date = (DateTime) o;
                    return ToSqlValue(date, false);
                }

                if (o is bool)
                {
                    var value = (bool) o;
                    return !value ? "0" : "1";
                }

                if (IsFloat(o))
                {
                    return o.ToString()?.Replace(',', '.');
                }

                if (IsInteger(o))
                {
                    return o.ToString();
                }

                if (o is DBNull)
                {
                    return "null";
                }

                // Any other matching type, such as byte[], is rejected.
                throw new ArgumentException($"Не удалось получить значение в SQL формате для типа {o.GetType()}", nameof(o));
            }

            if (type == typeof(string))
            {
                return "''";
            }

            if (type == typeof(bool) || IsInteger(type))
            {
                return "0";
            }

            if (IsFloat(type))
            {
                return "0.0";
            }

            return "null";

        }

        public static string ToSqlValue(this DateTime date, bool doubleQuote)
        {
            // Doubled quotes let the literal sit inside another quoted SQL string. Style 121 tells
            // SQL Server CONVERT to read it in ODBC canonical form.
            var quote = doubleQuote ? "''" : "'";

            return string.Format("convert(DATETIME,{1}{0}{1},121)", DateUtils.ToDBFormatString(date), quote);
        }

        public static string CorrectNumberFormat(this string number)
        {
            if (Allabex.Utilities.Utils.IsNullOrEmpty(number))
            {
                return number;
            }

            var sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            switch (sep)
            {
                case ".":
                    return number.Replace(",", sep);

                case ",":
                    return number.Replace(".", sep);

                default:
                    return number;
            }
        }

    }
}
