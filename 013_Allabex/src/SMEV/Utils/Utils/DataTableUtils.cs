/*
 * Extension methods that search, add, update, merge and split DataTable rows. AddNewRow fills a
 * new row from a link column, parent values and the checked/upd flag columns, then appends it.
 * UpdateRow finds a row by its link column value or creates one through AddNewRow, then copies
 * values into it. Join adds missing columns through DataColumnUtils.Copy and merges rows by
 * position, and CutRows moves leading rows into a new table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Allabex.Smev.Utils.Utils
{
    /// <summary>
    /// Provides frequently used functions to handle <see cref="DataTable"/> objects
    /// </summary>
    public static class DataTableUtils
    {

        /// <summary>
        /// Action here is the nested delegate declared at the end of this class, not System.Action.
        /// The Where filter runs lazily during the loop, and a null action returns before any row
        /// is tested.
        /// </summary>
        public static void SearchAndModify(this DataTable table, Func<DataRow, bool> whereFunc, Action<DataRow> actionFunc)
        {
            if (null == actionFunc) return;
            var rows = table.AsEnumerable().Where(whereFunc);
            foreach (var row in rows)
            {
                actionFunc(row);
            }
        }

        public static DataRow AddNewRow(this DataTable table, string closeCode, Hashtable listParent)
        {
            return AddNewRow(table, closeCode, -1, listParent);
        }

        /// <summary>
        /// closeCode must not be null, since its Length is read. Parent values are written before
        /// the flags, so a listParent entry keyed checked or upd is overwritten; null values and
        /// keys with no matching column are skipped. The row is added to the table, so its state is
        /// Added.
        /// </summary>
        public static DataRow AddNewRow(this DataTable table, string closeCode, int linkVal, Hashtable listParent)
        {
            DataRow row = table.NewRow();
            if (closeCode.Length > 0 && table.Columns.Contains(closeCode))
            {
                row[closeCode] = linkVal;
            }
            if (listParent != null)
            {
                foreach (DictionaryEntry Parent in listParent)
                {
                    if (Parent.Value != null && row.Table.Columns.Contains(Parent.Key.ToString()))
                    {
                        row[Parent.Key.ToString()] = Parent.Value;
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

        /// <summary>
        /// GetChanges returns null when nothing has changed. Otherwise the result is true only if
        /// some changed row passes the row-level HasChanges2 check.
        /// </summary>
        public static bool HasChanges2(this DataTable table)
        {
            DataTable dsch = table.GetChanges();
            return dsch != null
                   && (from DataRow row in dsch.Rows where row.HasChanges2() select row).Any();
        }

        /// <summary>
        /// Compute takes MAX over the rows matching filter. The first non-deleted row whose
        /// default-version value equals that maximum is returned, so ties go to the earliest row in
        /// table order.
        /// </summary>
        public static DataRow FindRowByMax(this DataTable table, string columnName, string filter)
        {
            string maxY = String.Format("MAX({0})", columnName);
            var maxValue = table.Compute(maxY, filter);
            if (maxValue != null)
            {
                var rows = table.AsEnumerable().Where(r => !r.RowState.Equals(DataRowState.Deleted) && r[columnName, DataRowVersion.Default].Equals(maxValue));
                if (rows.Count() > 0) return rows.First();
            }
            return null;
        }

        public static DataRow FindRowByMax(this DataTable table, string columnName)
        {
            string filter = "";

            // For DateTime columns the filter keeps dates up to the end of the current year, built
            // as a date literal for the start of the next year from DateTime.Today.Year.
            if (table.Columns.Contains(columnName) && table.Columns[columnName].DataType.Equals(typeof(DateTime)))
            {
                // DataTable expressions read #...# date literals in MM/dd/yyyy form, which is why
                // the invariant culture is used.
                filter = String.Format("{0} < #{1}#", columnName, new DateTime(DateTime.Today.Year + 1, 1, 1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            }
            return FindRowByMax(table, columnName, filter);
        }

        public static void UpdateRow(this DataTable table, DataRow row)
        {
            UpdateRow(table, row, "LINK");
        }

        /// <summary>
        /// The key value is inserted unquoted, so LINK 5 gives the filter LINK = 5, which suits
        /// numeric keys. With no match, AddNewRow appends a row whose closeCode is -1. The
        /// row-level UpdateRow then copies the values, and AcceptChanges marks the target row
        /// unchanged.
        /// </summary>
        public static void UpdateRow(this DataTable table, DataRow row, string closeCode)
        {
            var find = table.Select(string.Format("{0} = {1}", closeCode, row[closeCode])).FirstOrDefault(r => r != null) ?? AddNewRow(table, closeCode, null);
            find.UpdateRow(row);
            find.AcceptChanges();

        }

        /// <summary>
        /// With createNew false, the source table itself receives the new columns and the merged
        /// data. Rows are merged by index only when both tables have the same row count; otherwise
        /// only columns are added.
        /// </summary>
        public static DataTable Join(this DataTable table, DataTable otherTable, bool createNew)
        {
            DataTable joinedDt = createNew ? table.Copy() : table;
            foreach (DataColumn column in otherTable.Columns)
                if (!joinedDt.Columns.Contains(column.ColumnName))
                    joinedDt.Columns.Add(column.Copy());
            if (joinedDt.Rows.Count == otherTable.Rows.Count)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    joinedDt.Rows[i].Merge(otherTable.Rows[i], true);
                }
            }
            return joinedDt;
        }

        /// <summary>
        /// <see cref="DataRow.EndEdit()"/> on all rows
        /// </summary>
        /// <param name="dataTable"></param>
        public static void RowsEndEdit(this DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                row.EndEdit();
            }
        }

        /// <summary>
        /// Создает новую таблицу с первыми count строками. Данные в исходной таблице удаляются
        /// </summary>
        /// <param name="table"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static DataTable CutRows(this DataTable table, int count)
        {
            // Example: with 5 rows and count 3, rows 0 to 2 are imported into a clone and then
            // removed from the source, which keeps 2 rows. Rows are collected first because
            // removing them while indexing would shift the later rows. Removal drops the rows
            // outright rather than marking them Deleted.
            if (table == null)
                return null;

            if (count <= 0 || table.Rows.Count == 0)
                return table.Clone();

            if (table.Rows.Count <= count)
            {
                var dt1 = table.Copy();
                table.Rows.Clear();
                return dt1;
            }
            else
            {
                var dt1 = table.Clone();
                var list = new DataRow[count];
                for (int i = 0; i < count; i++)
                {
                    var row1 = table.Rows[i];
                    list[i] = row1;
                    dt1.ImportRow(row1);
                }

                foreach (var row in list)
                {
                    table.Rows.Remove(row);
                }

                return dt1;
            }
        }

        /// <summary>
        /// Used by SearchAndModify; inside this class the name hides System.Action&lt;T&gt;.
        /// </summary>
        public delegate void Action<T>(T arg);
    }
}
