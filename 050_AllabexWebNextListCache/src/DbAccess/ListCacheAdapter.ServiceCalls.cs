using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.Pg;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Results;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;

namespace Allabex.WebNext.ListCache.DbAccess
{
    /// <summary>
    /// The members of the adapter under the names the list cache service calls them by, and the
    /// write of a load into the jsonb cache tables.
    /// </summary>
    public partial class ListCacheAdapter
    {
        private Task<int?> GetDbIdAsync(DbConnection cn, string server, string database, CancellationToken cancellationToken)
        {
            return GetDatabaseIdAsync(Arguments, cn, server, database, null, cancellationToken).ContinueWith(t => t.Result.Item1, cancellationToken,
                TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }

        private Task<int?> GetUserIdAsync(DbConnection cn, string userName, CancellationToken cancellationToken)
        {
            return GetUserIdAsync(Arguments, cn, userName, cancellationToken);
        }

        private Task<int?> GetObjectIdAsync(DbConnection cn, string code, CancellationToken cancellationToken)
        {
            return GetObjectIdAsync(Arguments, cn, code, cancellationToken);
        }

        /// <summary>
        /// Links of the session whose records the shared cache does not hold as current.
        /// </summary>
        public Task<List<int>> GetMissingLinksAsync(CommandArguments arguments, CacheTables cacheTables, CacheInfo cacheInfo, DocumentListAdjuster dataAdjuster,
            string[] columns, CancellationToken cancellationToken)
        {
            return MakeCacheAndFindAsync(arguments, cacheTables, cacheInfo, dataAdjuster, columns, cancellationToken);
        }

        /// <summary>
        /// Moves the records and links the session read from the database into the shared cache.
        /// </summary>
        public Task<EmptyResult> SaveToCacheAsync(CommandArguments arguments, CacheTables cacheTables, CacheInfo cacheInfo, DocumentListAdjuster dataAdjuster,
            bool concurrent, CancellationToken cancellationToken)
        {
            return FlushToCacheAsync(arguments, cacheTables, cacheInfo, dataAdjuster, concurrent, cancellationToken);
        }

        /// <summary>
        /// Drops the tables of the session and closes it in the session registry.
        /// </summary>
        public Task<EmptyResult> FinalizeSessionAsync(CommandArguments arguments, CacheInfo cacheInfo, string sessionId, bool concurrent,
            CancellationToken cancellationToken)
        {
            return UpsertListsInternalAsync(arguments, cacheInfo, sessionId, concurrent, cancellationToken);
        }

        /// <summary>
        /// Adds the description of the never-cached columns of the outcome to the description of the
        /// shared cache table.
        /// </summary>
        public Task SaveNonCachedDescAsync(CommandArguments arguments, DocumentListOutcome outcome, CacheInfo cacheInfo, string globalCacheTableName,
            CancellationToken cancellationToken)
        {
            return CreateDescTableAsync(arguments, globalCacheTableName, outcome, cacheInfo, cancellationToken);
        }

        /// <summary>
        /// Applies the records re-read from the database (updTableName, with their links in
        /// updLinksTableName) to the session; returns the row count and the filtered row count.
        /// </summary>
        public Task<Tuple<int, int>> UpdateRecordsAsync(CommandArguments arguments, string[] columns, TableSchema updTableSchema, string updTableName,
            string updLinksTableName, CacheTables cacheTables, DocumentListAdjuster dataAdjuster, string columnChecked, bool keepRecordsMarked,
            TableSchema tableSchema, TableSchema tableSchemaNoCache, string filterCondition, string[] filterColumns, int[] exLinks,
            CancellationToken cancellationToken)
        {
            var context = new CacheContext(arguments, tableSchema, dataAdjuster, columnChecked, columns, tableSchemaNoCache, updTableSchema);
            return CacheFilterUpdateValuesAsync(context, cacheTables, updTableName, updLinksTableName,
                exLinks?.Select(link => link.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray(), keepRecordsMarked, filterCondition,
                filterColumns, cancellationToken);
        }

        /// <summary>
        /// Closes the sessions opened longer ago than the validity period, dropping their tables,
        /// and then drops the cache versions of their databases that no open session uses.
        /// </summary>
        public async Task CleanAllAsync(CommandArguments arguments, TimeSpan validityPeriod, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);
            await using var cn = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            var pBefore = dbAccess.CreateParameter("before", DateTime.Now - validityPeriod);
            var ds = await dbAccess.ExecuteDataSetAsync(arguments, cn, null, CommandType.Text, $@"
select s.session, s.db_id, o.code, d.server, d.database
from {CacheTables.SessionsTable} s
inner join {ListCacheSchema.TABLE_OBJ} o on o.id = s.object_id
inner join {ListCacheSchema.TABLE_DB} d on d.id = s.db_id
where s.end_time is null and s.begin_time < {dbAccess.GetParameterPlaceholder(pBefore.ParameterName)};",
                cancellationToken: cancellationToken, parameters: pBefore).ConfigureAwait(false);

            var databases = new HashSet<Tuple<string, string>>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var dbSchema = CacheTables.GetDbSchema(Convert.ToInt32(row["db_id"]), row["code"].ToString());
                await FinalizeSessionAsync(arguments, cn, dbSchema, row["session"].ToString(), cancellationToken).ConfigureAwait(false);
                databases.Add(Tuple.Create(row["server"].ToString(), row["database"].ToString()));
            }

            foreach (var (server, database) in databases)
                await DeleteCacheAsync(arguments, cn, server, database, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the table of the outcome at tableIndex into the jsonb cache table: key columns as
        /// columns, the other columns as one jsonb object per row. The first table inserts its
        /// rows; further tables merge their values into the rows of the same merging column and,
        /// with addMissingRecords, add the rows not yet there. The descriptions of the columns go
        /// to the description table. A table of kind TempTable is emptied first; a table of kind
        /// Table is created when it does not exist.
        /// </summary>
        public async Task<CacheWriteResult> WriteToCacheAsync(RelationalOutcome outcome, CacheDataSourceTypes dataSourceType, string tableName,
            TableSchema targetTableSchema, int tableIndex, string[] keyColumns, string[] mergingColumns, bool addMissingRecords, string[] allColumns,
            CancellationToken cancellationToken)
        {
            if (dataSourceType != CacheDataSourceTypes.Table && dataSourceType != CacheDataSourceTypes.TempTable)
                throw new InvalidOperationException($"Тип {dataSourceType} не используется при записи в кэш");

            var dbAccess = GetDbAccess(Arguments);
            var dataTable = outcome.Data.Tables[tableIndex];
            var tableSchema = targetTableSchema ?? outcome.DataSchema[tableIndex];
            var sourceColumns = dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName)
                .Where(c => allColumns == null || allColumns.Length == 0 || allColumns.Contains(c, StringComparer.OrdinalIgnoreCase)).ToArray();
            var mergingColumn = mergingColumns?.FirstOrDefault(c => !string.IsNullOrEmpty(c)) ?? keyColumns?.FirstOrDefault(c => !string.IsNullOrEmpty(c));

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken).ConfigureAwait(false);
            if (dataSourceType == CacheDataSourceTypes.Table && !await dbAccess.TableExistsAsync(Arguments, cn, tableName, cancellationToken).ConfigureAwait(false))
                await CreateLocalTablesAsync(outcome, tableName, keyColumns, false, null, cancellationToken).ConfigureAwait(false);

            await CreateDescTableAsync(Arguments, tableName,
                new DocumentListOutcome { Data = outcome.Data, DataSchema = new TableSchemaCollection { tableSchema } }, null, cancellationToken).ConfigureAwait(false);

            await using var tr = await dbAccess.BeginTransactionAsync(Arguments, cn, cancellationToken).ConfigureAwait(false);
            if (dataSourceType == CacheDataSourceTypes.TempTable)
            {
                await dbAccess.ExecuteNonQueryAsync(Arguments, cn, tr, CommandType.Text, $"delete from {tableName};", cancellationToken).ConfigureAwait(false);
            }

            // The rows go to a staging table of the connection first, with the columns as the
            // outcome names them, and are copied from there as jsonb.
            DbUtilities.ExtractSchemaName(tableName, out _, out var bareName);
            var staging = $"tmp_{bareName}_{Allabex.Utilities.Utils.GetULink31():x}";
            var staged = new DataTable(staging);
            foreach (var column in sourceColumns)
                staged.Columns.Add(column, dataTable.Columns[column].DataType);
            foreach (DataRow row in dataTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                    staged.Rows.Add(sourceColumns.Select(c => row[c]).ToArray());
            }
            await dbAccess.ExecuteNonQueryAsync(Arguments, cn, tr, CommandType.Text,
                $"create temp table {staging} ({string.Join(", ", staged.GetColumnsDeclarationPg(false).Values)}) on commit drop;", cancellationToken).ConfigureAwait(false);
            var adapter = await cn.CreateDataAdapterAsync(cancellationToken).ConfigureAwait(false);
            var rows = await adapter.WriteToServerAsync(new DataSet { Tables = { staged } }, false, cancellationToken, tr, staging).ConfigureAwait(false);

            await CopyToJsonTableAsync(Arguments, DataSourceTypes.None, cn, tr, staging, tableName, tableSchema, tableIndex, keyColumns ?? Array.Empty<string>(),
                mergingColumn, sourceColumns, addMissingRecords, rows, cancellationToken).ConfigureAwait(false);
            await tr.CommitAsync(cancellationToken).ConfigureAwait(false);

            return new CacheWriteResult(tableSchema, tableIndex, rows);
        }

        /// <summary>
        /// The call of a record update with the state of the list it works on.
        /// </summary>
        private sealed class CacheContext : ICacheContext
        {
            private readonly TableSchema m_tableSchema;
            private readonly DocumentListAdjuster m_dataAdjuster;
            private readonly string m_columnChecked;
            private readonly string[] m_columns;
            private readonly TableSchema m_tableSchemaNoCache;
            private readonly TableSchema m_updTableSchema;

            public CacheContext(CommandArguments arguments, TableSchema tableSchema, DocumentListAdjuster dataAdjuster, string columnChecked,
                string[] columns, TableSchema tableSchemaNoCache, TableSchema updTableSchema)
            {
                ConnectionSettings = arguments.ConnectionSettings;
                m_tableSchema = tableSchema;
                m_dataAdjuster = dataAdjuster;
                m_columnChecked = columnChecked;
                m_columns = columns;
                m_tableSchemaNoCache = tableSchemaNoCache;
                m_updTableSchema = updTableSchema;
            }

            public ConnectionSettings ConnectionSettings { get; }

            public void Deconstruct(out TableSchema tableSchema, out DocumentListAdjuster dataAdjuster, out string columnChecked, out string[] columns,
                out TableSchema tableSchemaNoCache, out TableSchema updTableSchema)
            {
                tableSchema = m_tableSchema;
                dataAdjuster = m_dataAdjuster;
                columnChecked = m_columnChecked;
                columns = m_columns;
                tableSchemaNoCache = m_tableSchemaNoCache;
                updTableSchema = m_updTableSchema;
            }
        }
    }
}
