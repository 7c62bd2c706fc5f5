using System;
using System.Data;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Checks and reads of data sets, tables and rows (called plain or as extensions).
    /// </summary>
    public static class DataSetUtils
    {
        /// <summary>Whether the data set has the table <paramref name="tableIndex"/> (at least one table by default).</summary>
        public static bool HasTables(this DataSet dataSet, int tableIndex = 0)
        {
            return dataSet != null && dataSet.Tables.Count > tableIndex;
        }

        /// <summary>The table <paramref name="tableIndex"/> of the data set.</summary>
        public static DataTable GetTable(this DataSet dataSet, int tableIndex)
        {
            return dataSet.Tables[tableIndex];
        }

        /// <summary>Adds a new row to the table and gives it.</summary>
        public static DataRow AddNewRow(this DataTable table)
        {
            var row = table.NewRow();
            table.Rows.Add(row);
            return row;
        }

        /// <summary>Whether the table has at least one row.</summary>
        public static bool HasRows(this DataTable table)
        {
            return table != null && table.Rows.Count > 0;
        }

        /// <summary>Whether the table <paramref name="tableIndex"/> of the data set has at least one row.</summary>
        public static bool HasRows(this DataSet dataSet, int tableIndex = 0)
        {
            return dataSet != null && dataSet.Tables.Count > tableIndex && HasRows(dataSet.Tables[tableIndex]);
        }

        /// <summary>
        /// The field as text; an empty field gives null when <paramref name="allowNull"/> is set,
        /// else an empty string.
        /// </summary>
        public static string GetString(this DataRow row, string columnName, bool allowNull = false)
        {
            return ToString(row[columnName], allowNull);
        }

        /// <summary>The field <paramref name="columnIndex"/> as text (an empty string when empty).</summary>
        public static string GetString(DataRow row, int columnIndex, bool allowNull = false)
        {
            return ToString(row[columnIndex], allowNull);
        }

        /// <summary>The field converted to <typeparamref name="T"/>; <paramref name="defaultValue"/> when empty.</summary>
        public static T GetValue<T>(this DataRow row, string columnName, T defaultValue)
        {
            var value = row[columnName];
            if (value == null || value is DBNull)
                return defaultValue;
            if (value is T typed)
                return typed;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return type.IsEnum ? (T)Enum.ToObject(type, value) : (T)Convert.ChangeType(value, type);
        }

        private static string ToString(object value, bool allowNull)
        {
            if (value == null || value is DBNull)
                return allowNull ? null : string.Empty;
            return Convert.ToString(value);
        }
    }
}
