using System;
using System.Data;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Result of a command as tables: the data set and, when known, the schemas of its tables.
    /// </summary>
    [Serializable]
    public class RelationalOutcome : IRelationalOutcome
    {
        public DataSet Data { get; set; }

        /// <summary>
        /// Schemas of the tables of <see cref="Data"/>, in the same order.
        /// </summary>
        public TableSchemaCollection DataSchema { get; set; }

        /// <summary>
        /// The first table of the data; an empty table when there is none.
        /// </summary>
        public DataTable ToDataTable()
        {
            return Data?.Tables.Count > 0 ? Data.Tables[0] : new DataTable();
        }

        /// <summary>
        /// The rows matching the filter expression in the table of the alias (its one-based order in the
        /// data, or its name); no rows when there is no such table.
        /// </summary>
        public DataRow[] GetRows(string tableAlias, string filterExpression)
        {
            int order;
            DataTable table = Data == null ? null
                : int.TryParse(tableAlias, out order) ? (order >= 1 && order <= Data.Tables.Count ? Data.Tables[order - 1] : null)
                : Data.Tables[tableAlias];
            return table == null ? new DataRow[0] : table.Select(filterExpression);
        }

        /// <summary>
        /// The value of the column in the row (zero-based) of the table of the alias (its one-based order
        /// in the data, or its name); null when there is no such table.
        /// </summary>
        public object GetValue(string tableAlias, string columnName, int rowIndex)
        {
            int order;
            DataTable table = Data == null ? null
                : int.TryParse(tableAlias, out order) ? (order >= 1 && order <= Data.Tables.Count ? Data.Tables[order - 1] : null)
                : Data.Tables[tableAlias];
            return table == null ? null : table.Rows[rowIndex][columnName];
        }
    }
}
