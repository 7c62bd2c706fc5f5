using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.DomainObjects.Caching
{
    /// <summary>
    /// A database the results of list loads are written to: the tables of a load are created and
    /// filled through it.
    /// </summary>
    public interface ICacheAdapter
    {
        /// <summary>
        /// Arguments of the commands on the cache database.
        /// </summary>
        CommandArguments Arguments { get; }

        /// <summary>
        /// Service column with the id of a cached row.
        /// </summary>
        string ColumnId { get; }

        void SetConnectionSettings(ConnectionSettings connectionSettings);

        /// <summary>
        /// An empty outcome of the type, with an empty data set and schema list.
        /// </summary>
        TOutcome CreateOutcome<TOutcome>() where TOutcome : SchemableRelationalOutcome, new();

        /// <summary>
        /// Creates the tables a load of the outcome is kept in.
        /// </summary>
        Task CreateLocalTablesAsync(RelationalOutcome outcome, string tableName, string[] keyColumns, bool isGlobalTable, CacheInfo cacheInfo,
            CancellationToken cancellationToken);

        /// <summary>
        /// Writes the table of the outcome at tableIndex to the cache table.
        /// </summary>
        Task<CacheWriteResult> WriteToCacheAsync(RelationalOutcome outcome, CacheDataSourceTypes dataSourceType, string tableName,
            TableSchema targetTableSchema, int tableIndex, string[] keyColumns, string[] mergingColumns, bool addMissingRecords, string[] allColumns,
            CancellationToken cancellationToken);

        Task<int> WriteToCacheAsync(TableSchema tableSchema, DataTable dataTable, string tableName, CancellationToken cancellationToken);

        Task<string> CreateTableAsync(TableSchema tableSchema, string dbSchema, bool createUnloggedTable, CancellationToken cancellationToken);

        Task<string> CreateTableAsync(DbAccess dbAccess, DbConnection cn, TableSchema tableSchema, string dbSchema, bool createUnloggedTable,
            CancellationToken cancellationToken);

        Task AlterTableAsync(string tableName, IEnumerable<string> keyColumns, CancellationToken cancellationToken);

        Task AlterTableAsync(DbAccess dbAccess, DbConnection cn, string tableName, IEnumerable<string> keyColumns, CancellationToken cancellationToken);
    }
}
