using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.Webservice.Client.LongCommands;

namespace Allabex.Core.DomainModels.Documents
{
    /// <summary>
    /// Loads a document list through its adapter and writes it to a cache database: the list
    /// identifier is the first of the command arguments.
    /// </summary>
    public class DocListLoaderModel<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        private readonly IProxy<TAdapter> m_adapterProxy;

        public DocListLoaderModel(IProxy<TAdapter> adapterProxy)
        {
            m_adapterProxy = adapterProxy ?? throw new ArgumentNullException(nameof(adapterProxy));
        }

        /// <summary>
        /// Rows loaded from the database.
        /// </summary>
        public event EventHandler<LoadingProgressEventArgs> DataLoadingProgress;

        /// <summary>
        /// Loads the list and writes its first table to the cache table tableName, the rows keyed
        /// by the key columns of the adjuster and merged on mergingColumn. onDbLoadedFinish gets
        /// the outcome when the database has given it, onCacheLoaded when it is in the cache.
        /// </summary>
        public async Task<TOutcome> LoadOutcomeAsync(CommandArguments arguments, ICacheAdapter cacheAdapter, string tableName, string mergingColumn,
            IDataAdjuster dataAdjuster, Action<TOutcome> onCacheLoaded = null, Action<TOutcome> onDbLoadedFinish = null,
            CancellationToken cancellationToken = default)
        {
            var outcome = await LoadAsync(arguments, cancellationToken).ConfigureAwait(false);
            onDbLoadedFinish?.Invoke(outcome);

            var keyColumns = dataAdjuster.KeyColumns;
            var allColumns = outcome.Data.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            await cacheAdapter.CreateLocalTablesAsync(outcome, tableName, keyColumns, false, null, cancellationToken).ConfigureAwait(false);
            await cacheAdapter.WriteToCacheAsync(outcome, CacheDataSourceTypes.Table, tableName, outcome.DataSchema[0], 0, keyColumns,
                new[] { mergingColumn }, true, allColumns, cancellationToken).ConfigureAwait(false);

            onCacheLoaded?.Invoke(outcome);
            return outcome;
        }

        /// <summary>
        /// Loads the list (for the cache: the close codes and stamps of its records) and copies its
        /// first table as it is into the cache table tableName, creating the table when
        /// createTable is set; with addKeys the rows are numbered in the service id column, which
        /// becomes the key of the table, and the key columns of the adjuster are indexed.
        /// </summary>
        public async Task<TOutcome> CopyDataAsync(CommandArguments arguments, ICacheAdapter cacheAdapter, string tableName, bool createTable, bool addKeys,
            IDataAdjuster dataAdjuster, CancellationToken cancellationToken = default)
        {
            var outcome = await LoadAsync(arguments, cancellationToken).ConfigureAwait(false);
            if (outcome.Data.Tables[0].Columns.Count == 0)
                return outcome;

            var tableSchema = new TableSchema(tableName);
            foreach (var column in outcome.DataSchema[0].Columns.Values)
                tableSchema.Columns[column.ColumnName] = new ColumnSchema(column);
            var data = outcome.Data.Tables[0].Copy();
            if (addKeys && !data.Columns.Contains(cacheAdapter.ColumnId))
            {
                data.Columns.Add(cacheAdapter.ColumnId, typeof(int));
                for (var i = 0; i < data.Rows.Count; i++)
                    data.Rows[i][cacheAdapter.ColumnId] = i + 1;
            }

            if (createTable)
                await cacheAdapter.CreateTableAsync(tableSchema, null, true, cancellationToken).ConfigureAwait(false);
            await cacheAdapter.WriteToCacheAsync(tableSchema, data, tableName, cancellationToken).ConfigureAwait(false);
            if (createTable && addKeys)
                await cacheAdapter.AlterTableAsync(tableName, dataAdjuster.KeyColumns, cancellationToken).ConfigureAwait(false);
            return outcome;
        }

        /// <summary>
        /// The list from its adapter, with a schema for every table it has.
        /// </summary>
        private async Task<TOutcome> LoadAsync(CommandArguments arguments, CancellationToken cancellationToken)
        {
            var identifier = (TIdentifier)arguments[0];
            var outcome = await m_adapterProxy.ExecuteAsync(adapter => adapter.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken)
                .ConfigureAwait(false);
            outcome.Data ??= new DataSet();
            if (outcome.Data.Tables.Count == 0)
                outcome.Data.Tables.Add(new DataTable());
            outcome.DataSchema ??= new TableSchemaCollection();
            for (var i = outcome.DataSchema.Count; i < outcome.Data.Tables.Count; i++)
            {
                var table = outcome.Data.Tables[i];
                var schema = new TableSchema(table.TableName);
                foreach (DataColumn column in table.Columns)
                    schema.Columns[column.ColumnName] = new ColumnSchema(column);
                outcome.DataSchema.Add(schema);
            }
            DataLoadingProgress?.Invoke(this, new LoadingProgressEventArgs(outcome.Data.Tables[0].Rows.Count));
            return outcome;
        }
    }
}
