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

        /// <summary>The table <paramref name="tableIndex"/> of the data set (the first by default).</summary>
        public static DataTable GetTable(this DataSet dataSet, int tableIndex = 0)
        {
            return dataSet.Tables[tableIndex];
        }

        /// <summary>
        /// The first row of the table that matches <paramref name="filter"/> (all rows when it is empty)
        /// in the order <paramref name="sort"/> gives; null when none matches.
        /// </summary>
        public static DataRow SelectRow(this DataTable table, string filter, string sort = "")
        {
            var rows = table.Select(filter, sort);
            return rows.Length == 0 ? null : rows[0];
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

        /// <summary>The field as text (null when empty).</summary>
        public static string FieldString(this DataRow row, string columnName)
        {
            return ToString(row[columnName], true);
        }

        /// <summary>The field <paramref name="columnIndex"/> as text (an empty string when empty).</summary>
        public static string GetString(DataRow row, int columnIndex, bool allowNull = false)
        {
            return ToString(row[columnIndex], allowNull);
        }

        /// <summary>The field converted to <typeparamref name="T"/>; <paramref name="defaultValue"/> when empty.</summary>
        public static T GetValue<T>(this DataRow row, string columnName, T defaultValue = default(T))
        {
            var value = row[columnName];
            if (value == null || value is DBNull)
                return defaultValue;
            if (value is T typed)
                return typed;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return type.IsEnum ? (T)Enum.ToObject(type, value) : (T)Convert.ChangeType(value, type);
        }

        /// <summary>
        /// The field <paramref name="columnIndex"/> of the first row converted to <typeparamref name="T"/>;
        /// <paramref name="defaultValue"/> when the table has no rows or the field is empty.
        /// </summary>
        public static T GetValue<T>(this DataTable table, int columnIndex, T defaultValue = default(T))
        {
            if (!HasRows(table))
                return defaultValue;
            var value = table.Rows[0][columnIndex];
            if (value == null || value is DBNull)
                return defaultValue;
            if (value is T typed)
                return typed;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return type.IsEnum ? (T)Enum.ToObject(type, value) : (T)Convert.ChangeType(value, type);
        }

        /// <summary>Copies the row (its values and state) into the table and gives the copy.</summary>
        public static DataRow ImportRow(DataTable table, DataRow row)
        {
            table.ImportRow(row);
            return table.Rows[table.Rows.Count - 1];
        }

        /// <summary>Sets the field <paramref name="columnName"/> to <paramref name="newValue"/> in every row where it holds <paramref name="oldValue"/>.</summary>
        public static void UpdateField(DataTable table, string columnName, object oldValue, object newValue)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted && Equals(row[columnName], oldValue))
                    row[columnName] = newValue;
            }
        }

        /// <summary>
        /// Copies into <paramref name="target"/> the values of the columns of <paramref name="source"/>
        /// the target also has, but for the columns in <paramref name="exceptColumns"/>.
        /// </summary>
        public static void MergeRow(this DataRow target, DataRow source, System.Collections.Generic.List<string> exceptColumns = null)
        {
            foreach (DataColumn column in source.Table.Columns)
            {
                if (exceptColumns != null && exceptColumns.Contains(column.ColumnName))
                    continue;
                var targetColumn = target.Table.Columns[column.ColumnName];
                if (targetColumn != null && !targetColumn.ReadOnly)
                    target[targetColumn] = source[column];
            }
        }

        /// <summary>Adds the column to the table when it has none of that name; a null table is left alone.</summary>
        public static void AddColumn(DataTable table, string columnName, Type type)
        {
            if (table != null && !table.Columns.Contains(columnName))
                table.Columns.Add(columnName, type);
        }

        /// <summary>
        /// Adds the column to the table with the value <paramref name="defaultValue"/> new rows take when it has none of that
        /// name; a null table is left alone.
        /// </summary>
        public static void AddColumn(DataTable table, string columnName, Type type, object defaultValue)
        {
            if (table != null && !table.Columns.Contains(columnName))
                table.Columns.Add(columnName, type).DefaultValue = defaultValue;
        }

        /// <summary>The row <paramref name="index"/> of the table (null: no table or no such row).</summary>
        public static DataRow GetRow(DataTable table, int index)
        {
            return table != null && index >= 0 && index < table.Rows.Count ? table.Rows[index] : null;
        }

        /// <summary>Sets the cell <paramref name="columnName"/> of the row to the value when it holds another one (an equal value leaves the row unchanged).</summary>
        public static void ModifyCell(DataRow row, string columnName, object value)
        {
            var newValue = value ?? DBNull.Value;
            if (!Equals(row[columnName], newValue))
                row[columnName] = newValue;
        }

        /// <summary>Marks the unchanged rows of every table of the data set as modified (so that they are written on save).</summary>
        public static void SetModified(this DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
                SetModified(table);
        }

        /// <summary>Marks the unchanged rows of the table that <paramref name="filter"/> selects (all: null or empty) as modified.</summary>
        public static void SetModified(this DataTable table, string filter = null)
        {
            foreach (DataRow row in string.IsNullOrEmpty(filter) ? table.Select() : table.Select(filter))
            {
                if (row.RowState == DataRowState.Unchanged)
                    row.SetModified();
            }
        }

        private static string ToString(object value, bool allowNull)
        {
            if (value == null || value is DBNull)
                return allowNull ? null : string.Empty;
            return Convert.ToString(value);
        }

        /// <summary>The row's values by column name (upper-cased when <paramref name="upperCaseKeys"/>), as they stand in the row.</summary>
        public static Allabex.Core.Collections.SerializableDictionary<string, object> ToDictionary(this DataRow row, bool upperCaseKeys)
        {
            var values = new Allabex.Core.Collections.SerializableDictionary<string, object>();
            foreach (DataColumn column in row.Table.Columns)
                values[upperCaseKeys ? column.ColumnName.ToUpperInvariant() : column.ColumnName] = row[column];
            return values;
        }

        /// <summary>The row's values by column name, as they stand in the row.</summary>
        public static Allabex.Core.Collections.SerializableDictionary<string, object> ToDictionary(this DataRow row)
        {
            var values = new Allabex.Core.Collections.SerializableDictionary<string, object>();
            foreach (DataColumn column in row.Table.Columns)
                values[column.ColumnName] = row[column];
            return values;
        }
    }
}
