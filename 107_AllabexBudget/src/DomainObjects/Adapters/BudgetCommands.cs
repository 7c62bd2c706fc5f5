using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Calls of the budget procedures (schema "budget" of the application database, see
    /// 042_AllabexWebNextBudget/sql/budget.sql) on the adapter's data source, with named arguments.
    /// </summary>
    internal static class BudgetCommands
    {
        /// <summary>
        /// Id of the user of the adapter's data source.
        /// </summary>
        public static int UserId(this BaseAdapter adapter)
        {
            return adapter.DataSource.ConnectionSettings.UserId;
        }

        /// <summary>
        /// The tables the procedure returns; cursors is how many cursors it returns (0 when it returns
        /// its rows directly). The server marks the columns of a procedure's result read-only; the
        /// tables are the caller's own, so their columns can be changed.
        /// </summary>
        public static async Task<DataSet> SelectAsync(this BaseAdapter adapter, string procedure, int cursors, CancellationToken cancellationToken,
            params (string Name, object Value)[] arguments)
        {
            var dbAccess = adapter.DbAccess;
            var parameters = arguments.Select(argument => dbAccess.CreateParameter(argument.Name, argument.Value)).ToArray();
            var data = await dbAccess.ExecuteDataSetAsync(adapter.DataSource.ConnectionSettings, null, CommandType.StoredProcedure, procedure, cursors,
                cancellationToken, parameters).ConfigureAwait(false);
            foreach (DataTable table in data.Tables)
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;
            return data;
        }

        /// <summary>
        /// The first table the procedure returns.
        /// </summary>
        public static async Task<DataTable> SelectTableAsync(this BaseAdapter adapter, string procedure, CancellationToken cancellationToken,
            params (string Name, object Value)[] arguments)
        {
            var data = await adapter.SelectAsync(procedure, 0, cancellationToken, arguments).ConfigureAwait(false);
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        /// <summary>
        /// The value the procedure returns (the first column of its first row); null when none.
        /// </summary>
        public static async Task<object> ScalarAsync(this BaseAdapter adapter, string procedure, CancellationToken cancellationToken,
            params (string Name, object Value)[] arguments)
        {
            var table = await adapter.SelectTableAsync(procedure, cancellationToken, arguments).ConfigureAwait(false);
            return table.Rows.Count == 0 || table.Rows[0][0] == DBNull.Value ? null : table.Rows[0][0];
        }

        /// <summary>
        /// Links of records as the text the procedures take: the links joined with commas.
        /// </summary>
        public static string Links(System.Collections.Generic.IEnumerable<string> links)
        {
            return links == null ? string.Empty : string.Join(",", links);
        }
    }
}
