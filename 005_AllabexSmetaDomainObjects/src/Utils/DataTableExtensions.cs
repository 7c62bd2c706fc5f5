using System;
using System.Data;

namespace Allabex.Smeta.Utils.Utils
{
    /// <summary>
    /// Helpers on data tables and their columns.
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// Whether the table has any rows.
        /// </summary>
        public static bool HasRows(this DataTable table)
        {
            return table != null && table.Rows.Count > 0;
        }

        /// <summary>
        /// Adds a column of the type and moves it to the position.
        /// </summary>
        public static DataColumn InsertAt(this DataColumnCollection columns, string columnName, int ordinal, Type type)
        {
            var column = columns.Add(columnName, type);
            column.SetOrdinal(ordinal);
            return column;
        }
    }
}
