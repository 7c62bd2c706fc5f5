/*
 * Caches query results and log data in local SQLite database files. Every method works through the
 * lazily built Arguments, whose ConnectionSettings object is shared and changed in place, so call
 * order decides which database a later call uses. CreateLocalTablesAsync points those settings at
 * a temp database file and creates the main and instance tables. WriteToCacheAsync then merges
 * rows into the main table by a key column inside one transaction, updating rows that exist and
 * inserting the rest. LoadOutcomeAsync chains these steps: it reads log rows from a default
 * database, reshapes them, builds the local tables, writes the rows and reads the main table back
 * into a DocumentListOutcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.WebNext.ListCache.Models;

namespace Allabex.WebNext.ListCache.DbAccess
{
    using DbAccess = Allabex.DbClient.DbAccess;
    using DataSourceTypes = Allabex.Core.DomainObjects.Caching.CacheDataSourceTypes;

    /// <summary>
    /// SQLite cache adapter. Each public method opens its own connection from
    /// Arguments.ConnectionSettings and disposes it in a finally block, so no connection outlives a
    /// call.
    /// </summary>
    public class CacheSQLiteBaseAdapter : BaseAdapter, ICacheAdapter
    {
        private const string COLUMN_ID = "__ID";

        /// <summary>
        /// Backing field for Arguments; read it only through that property so the lazy
        /// initialisation runs first.
        /// </summary>
        private CommandArguments m_arguments;
        private readonly DbAccessProvider m_dbAccessProvider;
        /// <summary>
        /// Single table that every merge, index, alter and read statement here targets. It is
        /// interpolated straight into the SQL text.
        /// </summary>
        private const string MAIN_TABLE_NAME = "Table1";

        public ListCacheSettings Settings { get; }

        /// <summary>
        /// Built once from the SQL cache settings that Settings derives through the provider.
        /// EnsureInitialized stores a single instance even if two threads race. The returned object
        /// is then mutated in place by SetConnectionSettings, CreateLocalTablesAsync and
        /// GetDefaultErrorLogTableAsync.
        /// </summary>
        public CommandArguments Arguments =>
            LazyInitializer.EnsureInitialized(ref m_arguments,
                () => new CommandArguments(Settings.GetSqlCacheSettings(m_dbAccessProvider).ConnectionSettings, null,
                    default(LicensingMode)));

        public string ColumnId => COLUMN_ID;

        public CacheSQLiteBaseAdapter(IAdapterContext context, ListCacheSettings settings,
            DbAccessProvider dbAccessProvider) : base(context)
        {
            Settings = settings;
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Replaces the connection settings on the shared arguments, so every later call in this
        /// adapter uses them.
        /// </summary>
        public void SetConnectionSettings(ConnectionSettings connectionSettings)
        {
            Arguments.SetConnectionSettings(connectionSettings, default(LicensingMode));
        }

        public TOutcome CreateOutcome<TOutcome>() where TOutcome : SchemableRelationalOutcome, new()
        {
            // Starts with an empty schema collection, an empty DataSet and a zero row count, so
            // callers can fill the outcome without null checks.
            var result = new TOutcome {DataSchema = new TableSchemaCollection(), Data = new DataSet(), AllRowsCount = 0};
            return result;
        }

        public async Task CreateLocalTablesAsync(RelationalOutcome outcome, string tableName, string[] keyColumns, bool isGlobalTable, CacheInfo cacheInfo, CancellationToken cancellationToken)
        {
            // Changes DataBase on the shared settings to a temp file path derived from tableName.
            // The change persists, and later writes and reads go to this file.
            Arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(tableName);

            var cn = await GetDbAccess(Arguments)
                .GetOpenConnectionAsync(Arguments.ConnectionSettings, cancellationToken)
                .ConfigureAwait(false);
            try
            {
                // Only the first table of the outcome is used. Its columns define the DDL for the
                // main table.
                var sourceTable = outcome.Data.Tables[0];
                await GetDbAccess(Arguments).ExecuteNonQueryAsync(Arguments.ConnectionSettings, cn, null,
                    CommandType.Text, ListCacheSQLiteHelper.CreateMainTable(sourceTable),
                    cancellationToken).ConfigureAwait(false);
                // The instance table is created on the same connection without a transaction, so
                // if this statement fails the main table already exists.
                await GetDbAccess(Arguments).ExecuteNonQueryAsync(Arguments.ConnectionSettings, cn, null,
                    CommandType.Text, ListCacheSQLiteHelper.CreateInstanceTable(), cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }

        public async Task<CacheWriteResult> WriteToCacheAsync(RelationalOutcome outcome, DataSourceTypes dataSourceType,
            string tableName, TableSchema targetTableSchema, int tableIndex, string[] keyColumns,
            string[] mergingColumns, bool addMissingRecords, string[] allColumns, CancellationToken cancellationToken)
        {
            // Null outcome or null data ends the call early with zero affected rows, before any
            // connection is opened.
            if (outcome?.Data == null)
                return new CacheWriteResult(targetTableSchema, tableIndex, 0);
            if (keyColumns == null || keyColumns.Length == 0 || string.IsNullOrEmpty(keyColumns[0]))
                throw new ArgumentNullException(nameof(keyColumns), "Не объявлены ключевые поля.");
            // Prefers the second key column when it is present and non-empty; otherwise the first.
            // For example, keys ["Id","DocGuid"] give DocGuid, while ["Id"] or ["Id",""] give Id.
            var mergingColumn = keyColumns.Length > 1 && !string.IsNullOrEmpty(keyColumns[1]) ? keyColumns[1] : keyColumns[0];
            var dbAccess = GetDbAccess(Arguments);
            var cn = await dbAccess.GetOpenConnectionAsync(Arguments.ConnectionSettings, cancellationToken)
                .ConfigureAwait(false);
            try
            {
                var sourceTable = outcome.Data.Tables[0];

                // Если бд вернула имя заглушку-колонки посмотрев на первую колонку (если таблица из CTE).
                // В postgre это ?column?, в др "No name"
                if (string.Equals(sourceTable.Columns[0].Caption, "(No name)", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(sourceTable.Columns[0].Caption, "?column?", StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception("В таблице данных присутствует неименованная колонка. Обратитесь к разработчику");
                }

                // If the source table lacks the chosen column, the first entry of mergingColumns
                // is used. That fallback is not checked against the source columns.
                if (!sourceTable.Columns.Contains(mergingColumn))
                {
                    mergingColumn = mergingColumns != null && mergingColumns.Length > 0
                        ? mergingColumns[0]
                        : throw new InvalidOperationException("Не найден столбец для слияния.");
                }

                var affectedRows = 0;
                // Declared outside the try so the catch block can roll back whatever the
                // transaction has done.
                DbTransaction tr = null;
                try
                {
                    tr = await dbAccess.BeginTransactionAsync(Arguments.ConnectionSettings, cn, cancellationToken)
                        .ConfigureAwait(false);
                    // Reads at most one row; only the column set of the existing main table is
                    // needed.
                    var mainTable = await dbAccess.ExecuteDataTableAsync(Arguments.ConnectionSettings, cn, tr, CommandType.Text,
                            $"select * from {MAIN_TABLE_NAME} limit 1;", cancellationToken)
                        .ConfigureAwait(false);
                    // Indexes the merge column so the per-row count lookup below is fast. Because
                    // the index is created inside the transaction, a rollback removes it as well.
                    await dbAccess.ExecuteNonQueryAsync(Arguments.ConnectionSettings, cn, tr, CommandType.Text,
                        $"create index idx_{mergingColumn} on {MAIN_TABLE_NAME}({mergingColumn});", cancellationToken).ConfigureAwait(false);

                    // Source columns that the main table does not have yet; they drive the schema
                    // extension and the first update branch.
                    var noExistsColumns = (sourceTable.Columns.Cast<DataColumn>())
                        .Where(c => !mainTable.Columns.Contains(c.ColumnName))
                        .ToList();

                    if (noExistsColumns is { Count: > 0 })
                    {
                        var types = ListCacheSQLiteHelper.GetColumnsSqliteType(noExistsColumns);
                        // Joins one ALTER statement per new column into a single command. For new
                        // columns A and B the command is "alter table Table1 add column <A
                        // def>;\nalter table Table1 add column <B def>;".
                        var tasks = $"{string.Join(";\n", types.Select(c => $"alter table {MAIN_TABLE_NAME} add column {c}"))};";
                        await dbAccess.ExecuteNonQueryAsync(Arguments.ConnectionSettings, cn, tr, CommandType.Text,
                                tasks, cancellationToken)
                            .ConfigureAwait(false);
                    }

                    // For each source row, counts main-table rows with the same key, then either
                    // updates or inserts.
                    foreach (var row in sourceTable.Rows.Cast<DataRow>())
                    {
                        var addedColumn = new List<DbParameter>();
                        var value = row[mergingColumn];
                        if (value == null || value == DBNull.Value || string.IsNullOrWhiteSpace(value.ToString()))
                        {
                            throw new InvalidOperationException(
                                "Значение столбца для слияния не может быть пустым.");
                        }

                        // Guid keys are bound as strings, which matches how the insert branch
                        // stores Guid values.
                        if (value is Guid) value = value.ToString();
                        addedColumn.Add(dbAccess.CreateParameter("key", value));
                        var existsTask = dbAccess.ExecuteScalarAsync(Arguments.ConnectionSettings, cn, tr,
                            CommandType.Text,
                            $"select count(*) from {MAIN_TABLE_NAME} where {mergingColumn} = @key",
                            cancellationToken, addedColumn.ToArray());
                        var exists = Convert.ToInt32(await existsTask.ConfigureAwait(false));

                        // This branch is checked before the general update. When columns were just
                        // added, an existing row gets only those new columns filled, and its other
                        // columns keep their stored values.
                        if (noExistsColumns.Count > 0 && exists > 0)
                        {
                            var sb = new StringBuilder();
                            sb.Append($"update {MAIN_TABLE_NAME} set ");
                            foreach (var item in noExistsColumns)
                            {
                                sb.AppendLine($"{item.ColumnName} = @value{item.ColumnName}, ");
                                // Parameters are prefixed with "value". DBNull is replaced by the
                                // column's DefaultValue. A Guid column is bound through ToString,
                                // so DBNull in such a column becomes an empty string rather than
                                // the default.
                                addedColumn.Add(dbAccess.CreateParameter($"value{item.ColumnName}",
                                    (item.DataType == typeof(Guid)
                                        ? row[item.ColumnName].ToString()
                                        : (row[item.ColumnName] == DBNull.Value
                                            ? item.DefaultValue
                                            : row[item.ColumnName]))));
                            }

                            var command = dbAccess.CreateCommand(cn, tr, CommandType.Text, string.Empty,
                                cn.ConnectionTimeout,
                                addedColumn.ToArray());
                            command.CommandText = sb.ToString();
                            // Drops the trailing comma. For example, "update Table1 set A =
                            // @valueA, \nB = @valueB, \n" becomes "... B = @valueB \n", and the
                            // key filter is then appended.
                            command.CommandText = command.CommandText.Remove(command.CommandText.LastIndexOf(','), 1);
                            command.CommandText += $" where {mergingColumn} = @key;";
                            await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                        }
                        else if (exists > 0)
                        {
                            //нужно построить update (добавить все для всех колонок)
                            var sb = new StringBuilder();
                            sb.Append($"update {MAIN_TABLE_NAME} set ");
                            // Sets every source column except the merge column and any name
                            // containing '~'.
                            foreach (var item in sourceTable.Columns.Cast<DataColumn>().Where(c =>
                                         c.ColumnName != mergingColumn && !c.ColumnName.Contains('~')))
                            {
                                sb.Append($"{item.ColumnName} = @{item.ColumnName}, ");
                                // DBNull is replaced by the column's DefaultValue, and Guid values
                                // are bound as strings.
                                addedColumn.Add(dbAccess.CreateParameter(item.ColumnName,
                                    row[item.ColumnName] == DBNull.Value ? item.DefaultValue
                                        : (row[item.ColumnName] is Guid ? row[item.ColumnName].ToString() : row[item.ColumnName])));
                            }

                            var command = dbAccess.CreateCommand(cn, tr, CommandType.Text, string.Empty,
                                cn.ConnectionTimeout,
                                addedColumn.ToArray());
                            command.CommandText = sb.ToString();
                            // If the filter above left no columns, LastIndexOf returns -1 and
                            // Remove throws ArgumentOutOfRangeException, which rolls back the
                            // whole write.
                            command.CommandText = command.CommandText.Remove(command.CommandText.LastIndexOf(','), 1);
                            command.CommandText += $" where {mergingColumn} = @key;";
                            await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                        }
                        else
                        {
                            // Insert includes the merge column but skips names containing '~'.
                            // Column names are double-quoted. DBNull values are bound as they are,
                            // without DefaultValue substitution.
                            var columns = (sourceTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName))
                                .Where(column => !column.Contains('~')).ToList();
                            var tableColumns = string.Join(", ", columns.Select(column => '"' + column + '"'));
                            var tableColumnsParams = string.Join(", ", columns.Select(column => '@' + column));

                            var commandText =
                                $"insert into {MAIN_TABLE_NAME} ({tableColumns}) values ({tableColumnsParams})";
                            // Parameters here are created with an explicit "@" prefix, unlike the
                            // update branches.
                            addedColumn.AddRange(columns
                                .Select(column => new {column, value = row[column]})
                                .Select(c => new {c, dbValue = c.value is Guid ? c.value.ToString() : c.value})
                                .Select(t => dbAccess.CreateParameter("@" + t.c.column, t.dbValue)));

                            var command = dbAccess.CreateCommand(cn, tr, CommandType.Text, commandText, cn.ConnectionTimeout,
                                addedColumn.ToArray());
                            await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);

                            // Only inserts are counted. For 5 source rows of which 2 already
                            // exist, the result reports 3.
                            affectedRows += 1;
                        }
                    }

                    // The index is dropped after commit on the bare connection, outside the
                    // transaction.
                    await tr.CommitAsync(cancellationToken).ConfigureAwait(false);
                    await dbAccess.ExecuteNonQueryAsync(Arguments.ConnectionSettings, cn, CommandType.Text, $"drop index idx_{mergingColumn};", cancellationToken).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // Any failure, cancellation included, rolls back the index, added columns and
                    // row changes made so far, since SQLite DDL is transactional. The exception is
                    // then rethrown.
                    if (tr != null)
                        await tr.RollbackAsync(cancellationToken).ConfigureAwait(false);
                    throw;
                }

                return new CacheWriteResult(targetTableSchema, tableIndex, affectedRows);
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Bulk-copies dataTable into tableName through WriteToServerAsync and returns the count it
        /// reports. tableSchema is not read.
        /// </summary>
        public async Task<int> WriteToCacheAsync(TableSchema tableSchema, DataTable dataTable, string tableName,
            CancellationToken cancellationToken)
        {
            var cn = await GetDbAccess(Arguments)
                .GetOpenConnectionAsync(Arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);
            try
            {
                return await GetDbAccess(Arguments).WriteToServerAsync(Arguments.ConnectionSettings, cn, dataTable,
                        tableName, cancellationToken)
                    .ConfigureAwait(false);
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }

        /// <summary>
        /// Opens a connection and delegates to the overload below, which supplies the result.
        /// </summary>
        public async Task<string> CreateTableAsync(TableSchema tableSchema, string dbSchema,
            bool createUnloggedTable, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(Arguments);
            var cn = await dbAccess.GetOpenConnectionAsync(Arguments.ConnectionSettings, cancellationToken)
                .ConfigureAwait(false);
            try
            {
                return await CreateTableAsync(dbAccess, cn, tableSchema, dbSchema, createUnloggedTable,
                    cancellationToken);
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }

        public Task<string> CreateTableAsync(DbAccess dbAccess, DbConnection cn, TableSchema tableSchema,
            string dbSchema, bool createUnloggedTable, CancellationToken cancellationToken)
        {
            // Completes with an empty string and issues no SQL on the connection.
            return Task.FromResult(string.Empty);
        }


        /// <summary>
        /// Opens a connection and delegates to the overload below.
        /// </summary>
        public async Task AlterTableAsync(string tableName, IEnumerable<string> keyColumns,
            CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(Arguments);
            var cn = await dbAccess.GetOpenConnectionAsync(Arguments.ConnectionSettings, cancellationToken)
                .ConfigureAwait(false);

            try
            {
                await AlterTableAsync(dbAccess, cn, tableName, keyColumns, cancellationToken);
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }

        public async Task AlterTableAsync(DbAccess dbAccess, DbConnection cn, string tableName,
            IEnumerable<string> keyColumns, CancellationToken cancellationToken)
        {
            // Completes immediately without issuing SQL.
            await Task.CompletedTask;
        }


        /// <summary>
        /// The order matters: the log read changes the shared settings to the log database,
        /// CreateLocalTablesAsync then redirects them to the temp file named by dataBaseName, and
        /// the write and final read go to that file.
        /// </summary>
        public async Task<DocumentListOutcome> LoadOutcomeAsync(string dataBaseName, string columnChecked,
            CancellationToken cancellationToken)
        {
            // Database name used only for reading the log table.
            var defaultDbConnection = ListCacheSQLiteHelper.GetDefaultDbConnection();

            // данные из лог. файла
            var defaultDataTable = await GetDefaultErrorLogTableAsync(defaultDbConnection, cancellationToken);


            // заполняем таблицу дефолтными колонками
            var correctDataTable = ListCacheSQLiteHelper.BuildCorrectDataTable(defaultDataTable, columnChecked);
            // A copy of the reshaped table defines the main table's schema, while the original
            // table is what gets bulk-written.
            var relationOutcome = new RelationalOutcome
            {
                Data = new DataSet
                {
                    Tables = { correctDataTable.Copy() }
                }
            };

            // остается только заполнить данными таблицу с задачами
            // и после этого вернуть обработанный результат
            await CreateLocalTablesAsync(relationOutcome, dataBaseName, null, false, null, cancellationToken);
            // Writes every reshaped row into the main table of the temp database with a null
            // schema; no merge by key happens here.
            await WriteToCacheAsync(null, correctDataTable, MAIN_TABLE_NAME, cancellationToken);

            // Returns the main table as it is after the bulk write.
            return await GetOutcomeAsync(cancellationToken);
        }


        // Получает данные лог таблицы, которя генерируется лог.файлом
        private async Task<DataTable> GetDefaultErrorLogTableAsync(string dataBase, CancellationToken cancellationToken)
        {
            
            // Replaces the shared connection settings with ones for the log database. They stay in
            // effect until something else changes them.
            Arguments.SetConnectionSettings(ListCacheSQLiteHelper.GetConnectionSettings(Arguments, dataBase), null);

            var dbAccess = GetDbAccess(Arguments);
            var cn = await dbAccess.GetOpenConnectionAsync(Arguments.ConnectionSettings, cancellationToken);

            // Flattens the JSON Properties column into separate columns with json_extract and
            // exposes id as link.
            const string query = "select id as link, Timestamp, Exception, RenderedMessage,\n" +
                                 "json_extract(Properties, '$.SourceContext') as SourceContext, \n" +
                                 "json_extract(Properties, '$.ActionId') as ActionId,\n" +
                                 "json_extract(Properties, '$.UserId') as UserId,\n" +
                                 "json_extract(Properties, '$.RequestPath') as RequestPath\n" +
                                 "from Logging";

            try
            {
                var result =
                    await dbAccess.ExecuteDataTableAsync(Arguments.ConnectionSettings, cn, CommandType.Text, query,
                        1, cancellationToken).ConfigureAwait(false);

                return result;
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }

        /// <summary>
        /// Reads the whole main table of whatever database the shared settings currently name.
        /// </summary>
        private async Task<DocumentListOutcome> GetOutcomeAsync(CancellationToken cancellationToken)
        {
            var result = new DocumentListOutcome();

            var cn =
                await GetDbAccess(Arguments).GetOpenConnectionAsync(Arguments.ConnectionSettings, cancellationToken);

            try
            {
                // await using closes the reader before the finally block disposes the connection
                // it depends on.
                await using (var dataReader = await GetDbAccess(Arguments).ExecuteDataReaderAsync(
                                 Arguments.ConnectionSettings, cn, CommandType.Text, $"select * from {MAIN_TABLE_NAME}", 0,
                                 cancellationToken))
                {
                    await result.ReadAsync(dataReader, null, cancellationToken);
                }

                return result;
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }
    }
}
