/*
 * Extension methods on DataRow that turn a row's cells into SQL literals, trim string cells, copy
 * cells from one row into another, detect real value changes and read or write a cell by name
 * without failing on a missing column. GetSqlValues maps every column through GetSqlValue, which
 * handles a few column names specially and otherwise defers to TypeUtils.ToSqlValue with the
 * column's declared type. DataTableUtils builds on UpdateRow and HasChanges2 for its table-level
 * versions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.SMU.Utils.Extensions;

namespace Allabex.SMU.Utils.Utils
{
    public static class DataRowUtils
    {
        public static string GetSqlValue(this DataRow row, DataColumn column)
        {
            var type = column.DataType;
            var value = row[column];

            if (column.ColumnName.Equals("row_id") &&
                row.Table.Columns.Contains("link") &&
                row["link"].To<int>() <= 0)
            {
                return "newid()";
            }

            return value.GetType() != type && column.ColumnName.Contains("LINK") 
                ? "null" 
                : TypeUtils.ToSqlValue(value, type);
        }

        public static string GetSqlValues(this DataRow row)
        {
            return
                row.Table.Columns.Cast<DataColumn>()
                    .Select(row.GetSqlValue)
                    .Join(",");
        }

        /// <summary>
        /// Выполняет Trim для всего string в строке
        /// </summary>
        public static void Trims(this DataRow row)
        {
            foreach (DataColumn column in row.Table.Columns)
            {
                if (column.DataType == typeof(string) && !row.IsNull(column))
                {
                    row[column] = row[column].ToString()?.Trim();
                }
            }
        }

        public static void UpdateRow(this DataRow oldRow, DataRow newRow)
        {
            foreach (var c in newRow.Table.Columns)
            {
                string columnName = ((DataColumn) c).ColumnName;
                if (oldRow.Table.Columns.Contains(columnName))
                {
                    if (columnName.Equals("CHECKED"))
                    {
                        oldRow[columnName] = "0";
                    }
                    else
                    {
                        oldRow[columnName] = newRow[columnName];
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array cells are skipped when comparing versions because arrays compare by
        /// reference, not content.
        /// </summary>
        static readonly List<Type> IgnoredTypes = new List<Type> { typeof(byte[]) };

        public static bool HasChanges2(this DataRow row)
        {
            if (row == null)
            {
                return false;
            }

            switch (row.RowState)
            {
                case DataRowState.Added:
                case DataRowState.Deleted:
                case DataRowState.Detached:
                    return true;
            }

            return row.ItemArray
                .Where((_, i) => !IgnoredTypes.Contains(row[i].GetType())
                                 && !row[i, DataRowVersion.Current].Equals(row[i, DataRowVersion.Original]))
                .Any();
        }

        public static void SetCellValue(this DataRow row, string column, object value)
        {
            if (row == null || !row.Table.Columns.Contains(column))
            {
                return;
            }

            row[column] = value;
        }

        public static object GetCellValue(this DataRow row, string column)
        {
            if (row == null || !row.Table.Columns.Contains(column))
            {
                return null;
            }

            return row[column];
        }

    }
}
