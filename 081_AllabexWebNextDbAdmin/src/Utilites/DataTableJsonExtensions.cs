using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Allabex.WebNext.Core.Utilites
{
    /// <summary>
    /// A data table as the client's grids take it: rows as column name/value maps and the column
    /// names.
    /// </summary>
    public static class DataTableJsonExtensions
    {
        /// <summary>
        /// The rows in order, each a map of column name to value; an empty value (DBNull) is null.
        /// </summary>
        public static IList<Dictionary<string, object>> GetJsonRows(this DataTable table)
        {
            return table.Rows.Cast<DataRow>()
                .Select(row => table.Columns.Cast<DataColumn>().ToDictionary(column => column.ColumnName, column => row[column] == DBNull.Value ? null : row[column]))
                .ToList();
        }

        /// <summary>
        /// Names of the table's columns in column order.
        /// </summary>
        public static List<string> GetColumnsList(this DataTable table)
        {
            return table.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToList();
        }
    }
}
