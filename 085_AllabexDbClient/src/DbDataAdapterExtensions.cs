using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.DbClient
{
    /// <summary>
    /// Writing data sets through the connection of a data adapter.
    /// </summary>
    public static class DbDataAdapterExtensions
    {
        /// <summary>
        /// Inserts the rows of every table of the data set into the server table (the data table's
        /// own name when none is given), column by column name, with parameters, inside the
        /// transaction. Returns how many rows were written; with acceptChanges the rows are marked
        /// unchanged afterwards.
        /// </summary>
        public static async Task<int> WriteToServerAsync(this DbDataAdapter adapter, DataSet dataSet, bool acceptChanges, CancellationToken cancellationToken,
            DbTransaction transaction = null, string tableName = null)
        {
            var connection = adapter.SelectCommand?.Connection ?? transaction?.Connection
                             ?? throw new InvalidOperationException("The data adapter has no connection.");
            var written = 0;
            foreach (DataTable table in dataSet.Tables)
            {
                var columns = table.Columns.Cast<DataColumn>().ToList();
                if (columns.Count == 0) continue;
                var target = tableName ?? table.TableName;
                var text = $"insert into {target} ({string.Join(", ", columns.Select(c => "\"" + c.ColumnName + "\""))}) " +
                           $"values ({string.Join(", ", columns.Select((c, i) => "@p" + i))})";
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    using var command = connection.CreateCommand();
                    command.Transaction = transaction;
                    command.CommandText = text;
                    for (var i = 0; i < columns.Count; i++)
                    {
                        var parameter = command.CreateParameter();
                        parameter.ParameterName = "p" + i;
                        parameter.Value = row[columns[i]] ?? DBNull.Value;
                        command.Parameters.Add(parameter);
                    }
                    written += await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                }
                if (acceptChanges)
                    table.AcceptChanges();
            }
            return written;
        }
    }
}
