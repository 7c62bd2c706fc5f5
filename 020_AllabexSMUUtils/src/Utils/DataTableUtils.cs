/*
 * Extension methods on DataTable for removing rows by value, adding rows prefilled from a parent
 * map, finding the row with a column's maximum, merging a row in by a key column, splitting off
 * leading rows, selecting flagged rows and dropping the time part of dates. Row-level work is
 * delegated to DataRowUtils (UpdateRow, HasChanges2), and the filter values use
 * TypeUtils.IsInteger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.SMU.Utils.Extensions;
using Allabex.Utilities;

namespace Allabex.SMU.Utils.Utils
{
    public static class DataTableUtils
    {
        public static void DeleteRows(this DataTable table, string field, params object[] values)
        {
            if ((table == null)
                || (table.Rows.Count == 0)
                || string.IsNullOrEmpty(field)
                || (values == null)
                || (values.Length == 0))
            {
                return;
            }

            var filter = $"{field} in ({values.Select(o => TypeUtils.IsInteger(o) ? o.ToString() : $"'{o?.ToString()?.Replace("'", "''")}'").Join(",")})";
            // Select returns an array, so removing rows inside the loop does not disturb the
            // enumeration. Rows.Remove drops the row from the collection rather than marking it
            // deleted.
            foreach (DataRow row in table.Select(filter))
            {
                table.Rows.Remove(row);
            }
        }

        public static DataRow AddNewRow(this DataTable table, string closeCode, Hashtable listParent)
        {
            return AddNewRow(table, closeCode, -1, listParent);
        }

        public static DataRow AddNewRow(this DataTable table, string closeCode, int linkVal, Hashtable listParent)
        {
            var row = table.NewRow();

            if (closeCode.Length > 0 && table.Columns.Contains(closeCode))
            {
                row[closeCode] = linkVal;
            }

            if (listParent != null)
            {
                foreach (DictionaryEntry entry in listParent)
                {
                    // Null values in the parent map and keys with no matching column are skipped.
                    var key = entry.Key.ToString() ?? throw new NullReferenceException("Key");
                    if ((entry.Value != null) && row.Table.Columns.Contains(key))
                    {
                        row[key] = entry.Value;
                    }
                }
            }

            if (row.Table.Columns.Contains("checked"))
            {
                row["checked"] = 0;
            }
            if (row.Table.Columns.Contains("upd"))
            {
                row["upd"] = 1;
            }

            table.Rows.Add(row);

            return row;
        }

        public static bool HasChanges2(this DataTable table)
        {
            // GetChanges returns null when nothing changed, which is reported as false. Otherwise
            // only rows whose values really differ by DataRowUtils.HasChanges2 count.
            var changes = table.GetChanges();
            if (changes != null)
            {
                return changes.Rows.Cast<DataRow>().Any(row => row.HasChanges2());
            }

            return false;
        }

        public static DataRow FindRowByMax(this DataTable table, string columnName, string filter)
        {
            var maxValue = table.Compute("MAX(" + columnName + ")", filter);
            if (maxValue != null)
            {
                // Deleted rows are excluded; among equal maxima the first row in table order wins.
                return table.Rows.Cast<DataRow>()
                    .FirstOrDefault(row => !row.RowState.Equals(DataRowState.Deleted) && row[columnName].Equals(maxValue));
            }

            return null;
        }

        public static DataRow FindRowByMax(this DataTable table, string columnName)
        {
            var filter = string.Empty;
            if (table.Columns.Contains(columnName) && table.Columns[columnName].DataType == typeof(DateTime))
            {
                filter = $"{columnName} < #01/01/{DateTime.Today.Year + 1}#";
            }

            return table.FindRowByMax(columnName, filter);
        }

        public static void UpdateRow(this DataTable table, DataRow row)
        {
            table.UpdateRow(row, "LINK");
        }

        public static void UpdateRow(this DataTable table, DataRow row, string closeCode)
        {
            // Finds the row whose key column equals the incoming row's key, inserted unquoted into
            // the filter. When none exists, a new row is added with the key set to -1; the copy
            // below then overwrites it.
            var updateRow = table.Select($"{closeCode} = {row[closeCode]}")
                                .FirstOrDefault(r => r != null) ?? table.AddNewRow(closeCode, null);
            updateRow.UpdateRow(row);
            // AcceptChanges leaves the merged row unchanged, so it does not show up in GetChanges
            // afterwards.
            updateRow.AcceptChanges();
        }

        public static void RowsEndEdit(this DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                row.EndEdit();
            }
        }

        /// <summary>
        /// Срезает верхние указанное количество записей из таблицы. Срезанные записи удаляются из исходной таблицы
        /// </summary>
        /// <param name="table"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static DataTable CutRows(this DataTable table, int count)
        {
            if (table == null)
            {
                return null;
            }

            if ((count <= 0) || (table.Rows.Count == 0))
            {
                return table.Clone();
            }

            if (table.Rows.Count <= count)
            {
                var result = table.Copy();
                table.Rows.Clear();
                return result;
            }

            var cut = table.Clone();

            using (var rows = BufferPool<DataRow>.Allocate(count))
            {
                for (var i = 0; i < count; i++)
                {
                    var row = table.Rows[i];
                    rows.Data[i] = row;
                    cut.ImportRow(row);
                }
                foreach (var row in rows.Data)
                {
                    table.Rows.Remove(row);
                }
                return cut;
            }
        }

        /// <summary>
        /// Получить строки с установленным флагом
        /// </summary>
        /// <param name="table"></param>
        /// <param name="column">Столбец флага</param>
        /// <returns></returns>
        public static DataTable GetChecked(this DataTable table, string column)
        {
            // The result always has the source schema, even when the flag column is missing.
            var markedTable = table.Clone();
            if (!table.Columns.Contains(column))
            {
                return markedTable;
            }

            foreach (DataRow row in table.Rows)
            {
                // DBNull flags are skipped; other values go through Convert.ToBoolean, and
                // matching rows are copied with ImportRow.
                if ((row[column] != DBNull.Value) && Convert.ToBoolean(row[column]))
                {
                    markedTable.ImportRow(row);
                }
            }

            return markedTable;
        }

        public static void Clear(this DataTable table)
        {
            // Removes rows one at a time from the front until none remain.
            while (table.Rows.Count > 0)
            {
                table.Rows.RemoveAt(0);
            }
        }

        public static void ClearDayUnitsForDate(this DataTable table)
        {
            foreach (DataRow mtimtime in table.Rows)
            {
                foreach (DataColumn col in table.Columns)
                {
                    if ((col.DataType == typeof(DateTime)) && !mtimtime[col.ColumnName].IsNullOrDBNullOrEmpty())
                    {
                        var dateTime = mtimtime[col.ColumnName].To<DateTime>();
                        if (dateTime.Hour > 0 || dateTime.Minute > 0 || dateTime.Second > 0 || dateTime.Millisecond > 0)
                        {
                            mtimtime[col.ColumnName] = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
                        }
                    }
                }
            }
        }

    }
}
