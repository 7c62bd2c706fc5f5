using System;
using System.Collections;
using System.Data;
using System.Linq;
using Allabex.Core.Data.Sqlite;
using Allabex.Core.Views;

namespace Allabex.Core.Data.DataSchema
{
    /// <summary>
    /// What a list's grid asks of the list's local outcome, run where the list's background command
    /// runs: its sorted or filtered table, its totals, the number of marked rows, the distinct values
    /// of a column and the marking of rows. A table named in no request (or not held) means the first
    /// table of the outcome; the mark column is "CHECKED" unless named.
    /// </summary>
    public static class SchemableRelationalOutcomeLocalDbExtensions
    {
        private const string CHECKED_COLUMN = "CHECKED";

        /// <summary>The rows the filter keeps, in the sort's order, as a table of their own; its name.</summary>
        public static string PrepareFiltering(this SchemableRelationalOutcome outcome, string tableName, string sortStatement, string filter, object[] filterValues)
        {
            return new RelationalOutcomeSqliteAdapter().PrepareFilteringAsync(outcome, tableName, sortStatement, filter, filterValues).GetAwaiter().GetResult();
        }

        /// <summary>The rows the filter keeps, in the sort's order, as a table of their own; its name.</summary>
        public static string PrepareSorting(this SchemableRelationalOutcome outcome, string tableName, string sortStatement, string filter, object[] filterValues)
        {
            return new RelationalOutcomeSqliteAdapter().PrepareSortingAsync(outcome, tableName, sortStatement, filter, filterValues).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The total (sum, count, min, max or avg, as the summary type names it) of a column, of the
        /// marked rows when a mark column is given.
        /// </summary>
        public static object CalculateSummaryValue(this SchemableRelationalOutcome outcome, string tableName, object sourceColumn, object summaryType, object checkedColumn)
        {
            var table = GetTable(outcome, tableName);
            if (table == null)
                return null;
            var filter = checkedColumn is string column && table.Columns.Contains(column) ? string.Format("[{0}] <> 0", column) : string.Empty;
            return table.Compute(string.Format("{0}([{1}])", Convert.ToString(summaryType), Convert.ToString(sourceColumn)), filter);
        }

        /// <summary>The number of marked rows of the band's table.</summary>
        public static int CalculateCheckedRowsCount(this SchemableRelationalOutcome outcome, object bandKey, object checkedColumn)
        {
            var table = GetTable(outcome, bandKey as string);
            var column = checkedColumn as string ?? CHECKED_COLUMN;
            if (table == null || !table.Columns.Contains(column))
                return 0;
            return table.Rows.Cast<DataRow>().Count(r => r.RowState != DataRowState.Deleted && r[column] != DBNull.Value && Convert.ToInt32(r[column]) != 0);
        }

        /// <summary>
        /// Adds to <paramref name="values"/> (a list) the distinct values of a column of the band's table,
        /// of the rows the filter keeps when filtering is allowed.
        /// </summary>
        public static void GetDistinctValues(this SchemableRelationalOutcome outcome, object bandKey, object column, bool allowFilter, object filter, object filterValues, object values)
        {
            var list = values as IList;
            if (list == null)
                throw new ArgumentException("The distinct values are added to a list", nameof(values));
            var table = GetTable(outcome, bandKey as string);
            var name = Convert.ToString(column);
            if (table == null || !table.Columns.Contains(name))
                return;
            var rows = allowFilter && filter is string expression && !string.IsNullOrEmpty(expression) ? table.Select(expression) : table.Select();
            foreach (var value in rows.Select(r => r[name]).Where(v => v != DBNull.Value).Distinct().OrderBy(v => v))
                list.Add(value);
        }

        /// <summary>
        /// Marks rows of the table: all of them (select all), none (deselect all), else the rows whose
        /// key is selected get the active row's value.
        /// </summary>
        public static void Mark(this SchemableRelationalOutcome outcome, string tableName, string checkedColumn, int[] selectedIds, CheckingMode mode, int activeRowCheckedValue, bool isSorted)
        {
            var table = GetTable(outcome, tableName);
            var column = string.IsNullOrEmpty(checkedColumn) ? CHECKED_COLUMN : checkedColumn;
            if (table == null)
                return;
            if (!table.Columns.Contains(column))
                table.Columns.Add(column, typeof(int));
            var key = table.PrimaryKey.Length == 1 ? table.PrimaryKey[0].ColumnName : table.Columns.Contains("link") ? "link" : null;
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                if (mode == CheckingMode.SelectAll)
                    row[column] = 1;
                else if (mode == CheckingMode.UnSelectAll)
                    row[column] = 0;
                else if (key != null && selectedIds != null && selectedIds.Contains(Convert.ToInt32(row[key])))
                    row[column] = activeRowCheckedValue;
            }
        }

        private static DataTable GetTable(SchemableRelationalOutcome outcome, string tableName)
        {
            if (outcome?.Data == null || outcome.Data.Tables.Count == 0)
                return null;
            return !string.IsNullOrEmpty(tableName) && outcome.Data.Tables.Contains(tableName) ? outcome.Data.Tables[tableName] : outcome.Data.Tables[0];
        }
    }
}
