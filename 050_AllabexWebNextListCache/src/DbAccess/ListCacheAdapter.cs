using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.Data.Pg;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.IdentityModel.Configuration;
using Allabex.Utilities;
using Allabex.WebNext.ListCache.Models;
using Allabex.WorkScheduler.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.ListCache.DbAccess
{
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        #region Константы

        private const string PREFIX_COL_SRV = "___";
        private const string COLUMN_ID = "__id";
        public const string COLUMN_STAMP = "stamp";

        #endregion

        #region Поля

        private CommandArguments m_arguments;
        private readonly ListCacheSettings m_settings;
        private readonly IMemoryCache m_memoryCache;
        private readonly DbAccessProvider m_dbAccessProvider;
        private readonly ILoggerFactory m_loggerFactory;

        #endregion

        #region Конструктор

        public ListCacheAdapter(IAdapterContext context, ListCacheSettings settings,
            IMemoryCache memoryCache, DbAccessProvider dbAccessProvider, ILoggerFactory loggerFactory)
            : base(context)
        {
            m_settings = settings;
            m_memoryCache = memoryCache;
            m_dbAccessProvider = dbAccessProvider;
            m_loggerFactory = loggerFactory;
        }

        #endregion

        #region Свойства

        public ListCacheSettings Settings => m_settings;

        /// <summary>
        /// Built once on first use and then reused. The pool-transactions flag is copied onto the
        /// connection settings before the arguments are created from them.
        /// </summary>
        public CommandArguments Arguments => LazyInitializer.EnsureInitialized(ref m_arguments, () =>
        {
            var connectionSettings = m_settings.GetSqlCacheSettings(m_dbAccessProvider).ConnectionSettings;
            connectionSettings.PoolTransactions = m_settings.PoolTransactions;
            return new CommandArguments(connectionSettings);
        });

        public string ColumnId => COLUMN_ID;

        #endregion

        #region Установка параметров доступа к БД

        /// <summary>
        /// Установка параметров доступа к БД
        /// </summary>
        public void SetConnectionSettings(ConnectionSettings connectionSettings)
        {
            Arguments.SetConnectionSettings(connectionSettings);
        }

        #endregion

        #region Выделение блокировки

        /// <summary>
        /// Packs a lock key into one int: the mode takes bits 29-31, the database id takes bits
        /// 15-28 (14 bits) and the object id takes bits 0-14 (15 bits). The session hash is
        /// returned beside it as the second key. Example: mode 1, DatabaseId 2, ObjectId 5 gives (1
        /// &lt;&lt; 29) | (2 &lt;&lt; 15) | 5 = 536870912 + 65536 + 5 = 536936453.
        /// </summary>
        private static Tuple<int, int> GetLock(LockMode mode, CacheInfo cacheInfo, int sessionHash = 0)
        {
            // Only three bits are kept for the mode, so values above 7 are rejected rather than
            // silently truncated.
            if ((int)mode > 7)
                throw new ArgumentException("LockMode больше 8", nameof(mode));

            // A mode of 4 or more sets bit 31, which makes the key negative. The masks below keep
            // the ids out of the mode bits, but different ids that agree in their low bits end up
            // with the same key.
            var lockId = (((int)mode) & 7) << 29;
            // With no cache info the key carries only the mode, so every caller without cache info
            // shares one key per mode.
            if (cacheInfo is not null)
            {
                lockId |= (0x00003fff & cacheInfo.DatabaseId) << 15 | 0x00007fff & cacheInfo.ObjectId;
            }

            return Tuple.Create(lockId, sessionHash);
        }

        #endregion

        #region Инициализация
        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="arguments">Аргументы выполнения операций с БД</param>
        /// <param name="cancellationToken">Отмена работы API</param>
        public async Task InitializeAsync(CommandArguments arguments, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);

            // The whole script is idempotent ("if not exists"), so it can run on every start. The
            // alter statement adds the version column to ls_databases tables that were created
            // before that column existed.
            const string script = @"
-- Таблица баз данных
create table if not exists ls_databases (
    id serial primary key,
    server varchar,
    database varchar,
    version varchar,
    constraint unique_ls_databases unique (server, database));

alter table ls_databases add if not exists version varchar;

-- Таблица пользователей
create table if not exists ls_users (
    id serial primary key,
    name varchar,
    constraint unique_ls_users unique(name));

-- Таблица объектов
create table if not exists ls_objects (
    id serial primary key,
    code varchar,
    constraint unique_ls_objects unique(code));

-- Таблица версий
create table if not exists ls_versions (
    id serial primary key,
    db_id integer,
    object_id integer,
    constraint fk_ls_versions_db foreign key (db_id) references ls_databases (id),
    constraint fk_ls_versions_obj foreign key (object_id) references ls_objects (id));

-- Таблица сеансов
create table if not exists ls_sessions (
    id bigserial primary key,
    db_id integer,
    object_id integer,
    version_id integer,
    user_id integer,
    session varchar,
    begin_time timestamp,
    end_time timestamp,
    constraint fk_ls_sessions_db foreign key (db_id) references ls_databases (id),
    constraint fk_ls_sessions_obj foreign key (object_id) references ls_objects (id),
    constraint fk_ls_sessions_ver foreign key (version_id) references ls_versions (id),
    constraint fk_ls_sessions_usr foreign key (user_id) references ls_users (id));
";

            await using var cn = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken)
                .ConfigureAwait(false);
            await dbAccess.ExecuteNonQueryAsync(arguments, cn,
                    commandText: script,
                    cancellationToken: cancellationToken)
                .ConfigureAwait(false);
        }
        #endregion

        #region Подготовка к кешированию

        /// <summary>
        /// Подготовка к кешированию
        /// </summary>
        public async Task<CacheInfo> PrepareCacheAsync(CommandArguments arguments,
            string server, string database, string userName, string code, string sessionId,
            bool checkCacheExists, CancellationToken cancellationToken)
        {
            var now = DateTime.UtcNow;

            // Each lookup below finds or registers its row, in the order database, object, user. A
            // null from any of them ends preparation with a null result.
            var (id, version) = await GetDatabaseIdAsync(arguments, null,
                server, database, Settings.CacheBackendVersion, cancellationToken);

            if (id == null) return null;

            var objectId = await GetObjectIdAsync(arguments, null, code, cancellationToken);
            if (objectId == null)
                return null;

            var userId = await GetUserIdAsync(arguments, null, userName, cancellationToken);
            if (userId == null)
                return null;

            // Takes the highest version id for this database and object. It is null when no
            // version row exists yet, and ls_versions is not written here.
            var versionId = await GetVersionAsync(arguments, null, id.Value, objectId.Value, cancellationToken);

            // When no session id is given, the user name is used as the session key.
            var cacheInfo = new CacheInfo(code, sessionId ?? userName, id.Value, versionId, version)
            {
                ObjectId = objectId.Value,
                UserId = userId.Value,
                BeginTime = now,
                IsNewVersion = true
            };

            return cacheInfo;
        }

        /// <summary>
        /// Returns the database id and the version stored with it. For a new row the version passed
        /// in is returned instead.
        /// </summary>
        private async Task<Tuple<int?, string>> GetDatabaseIdAsync(CommandArguments arguments, DbConnection cn,
            string server, string database, string version, CancellationToken cancellationToken)
        {
            var script = $@"
select id, version from {ListCacheSchema.TABLE_DB}
where server = {DbUtilities.ToDbAwareString(server)} and database = {DbUtilities.ToDbAwareString(database)}";

            var ds = await GetDbAccess(arguments).ExecuteDataSetAsync(arguments, cn,
                commandText: script,
                cancellationToken: cancellationToken).ConfigureAwait(false);
            var dt = ds.Tables[0];
            int? id;
            string ver;

            if (dt.Rows.Count > 0)
            {
                id = dt.Rows[0][0] as int?;
                ver = dt.Rows[0][1] as string;
            }
            else
            {
                // "on conflict do nothing" returns no row when another caller inserted the same
                // server and database between the select and the insert. The second select below
                // then picks up that caller's row.
                script = $@"
insert into {ListCacheSchema.TABLE_DB} (server, database, version)
values ({DbUtilities.ToDbAwareString(server)}, {DbUtilities.ToDbAwareString(database)}, {DbUtilities.ToDbAwareString(version)})
on conflict on constraint unique_{ListCacheSchema.TABLE_DB} do nothing
returning id;";

                id = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                    commandText: script,
                    cancellationToken: cancellationToken).ConfigureAwait(false) as int?;
                ver = version;
                // The id can stay null only if the row is missing even after the re-select.
                if (id == null)
                {
                    script = $@"
select id, version from {ListCacheSchema.TABLE_DB}
where server = {DbUtilities.ToDbAwareString(server)} and database = {DbUtilities.ToDbAwareString(database)}";

                    ds = await GetDbAccess(arguments).ExecuteDataSetAsync(arguments, cn,
                        commandText: script,
                        cancellationToken: cancellationToken).ConfigureAwait(false);
                    dt = ds.Tables[0];

                    if (dt.Rows.Count > 0)
                    {
                        id = dt.Rows[0][0] as int?;
                        ver = dt.Rows[0][1] as string;
                    }
                }
            }

            return Tuple.Create(id, ver);
        }

        private async Task UpdateDatabaseVersionAsync(CommandArguments arguments, DbConnection cn,
            int dbId, string version, CancellationToken cancellationToken)
        {
            var script = $@"
update {ListCacheSchema.TABLE_DB}
set version = {DbUtilities.ToDbAwareString(version)}
where id = {dbId};";
            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn,
                commandText: script,
                cancellationToken: cancellationToken).ConfigureAwait(false);
        }

        private async Task<int?> GetVersionAsync(CommandArguments arguments, DbConnection cn,
            int dbId, int objectId, CancellationToken cancellationToken)
        {
            var script = $@"
select max(id) from {ListCacheSchema.TABLE_VERSION}
where db_id = {dbId} and object_id = {objectId}";

            var r = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                commandText: script,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            return r as int?;
        }

        /// <summary>
        /// Same select, insert, re-select sequence as for databases, so concurrent first calls for
        /// one code all end with the same id.
        /// </summary>
        private async Task<int?> GetObjectIdAsync(CommandArguments arguments, DbConnection cn,
            string code, CancellationToken cancellationToken)
        {
            var script = @"
select id from ls_objects
where code = " + DbUtilities.ToDbAwareString(code);

            var r = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                commandText: script,
                cancellationToken: cancellationToken).ConfigureAwait(false);
            // A missing row gives a non-int scalar, so the type test covers both null and DBNull.
            if (r is not int)
            {
                script = $@"
insert into {ListCacheSchema.TABLE_OBJ} (code)
values ({DbUtilities.ToDbAwareString(code)})
on conflict on constraint unique_{ListCacheSchema.TABLE_OBJ} do nothing
returning id;";

                r = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                    commandText: script,
                    cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            if (r is not int)
            {
                script = @"
select id from ls_objects
where code = " + DbUtilities.ToDbAwareString(code);

                r = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                    commandText: script,
                    cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            return r as int?;
        }

        /// <summary>
        /// Same select, insert, re-select sequence as GetObjectIdAsync, keyed by user name.
        /// </summary>
        private async Task<int?> GetUserIdAsync(CommandArguments arguments, DbConnection cn,
            string user, CancellationToken cancellationToken)
        {
            var script = @"
select id from ls_users
where name = " + DbUtilities.ToDbAwareString(user);

            var r = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                commandText: script,
                cancellationToken: cancellationToken).ConfigureAwait(false);
            if (r is not int)
            {
                script = $@"
insert into {ListCacheSchema.TABLE_USR} (name)
values ({DbUtilities.ToDbAwareString(user)})
on conflict on constraint unique_{ListCacheSchema.TABLE_USR} do nothing
returning id;";

                r = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                    commandText: script,
                    cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            if (r is not int)
            {
                script = @"
select id from ls_users
where name = " + DbUtilities.ToDbAwareString(user);

                r = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                    commandText: script,
                    cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            return r as int?;
        }

        private async Task<bool> ColumnExistsAsync(CommandArguments arguments, DbConnection cn,
            DbTransaction tr, string tableName, string columnName, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(tableName))
                return false;

            // Caches the answer for each table and column, with a sliding expiration of 300
            // seconds. A column added in the database is not seen until the entry expires unused.
            // A false result is cached too.
            return await m_memoryCache.GetOrCreateAsync(CacheKeys.GetKeyValue(tableName + "." + columnName, "col#"),
                async ce =>
                {
                    ce.SetOptions(new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromSeconds(300)));

                    // A schema-qualified name is split so that table_schema is filtered only when
                    // a schema is given. Without a schema, a match in any schema counts.
                    DbUtilities.ExtractSchemaName(tableName, out var schemaName, out var tableName2);
                    var s = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn, tr,
                        commandText: $@"
select column_name from information_schema.columns
  where {(string.IsNullOrEmpty(schemaName) ? null : "table_schema=" + DbUtilities.ToDbAwareString(schemaName) + " and")}
    table_name={DbUtilities.ToDbAwareString(tableName2)} and
    column_name={DbUtilities.ToDbAwareString(columnName)};",
                        cancellationToken: cancellationToken
                    ).ConfigureAwait(false);

                    return !Utils.IsNullOrDBNullOrEmpty(s);
                }).ConfigureAwait(false);
        }

        private async Task<TableSchema> GetTableSchemaAsync(CommandArguments arguments, DbConnection connection, DbTransaction tr,
            string tableName, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                return null;
            }

            // The layout is cached under the table name. A change to the table's structure is not
            // picked up while the entry keeps being used.
            return await m_memoryCache.GetOrCreateAsync(CacheKeys.GetKeyValue(tableName, "schema#"),
                    async ce =>
                    {
                        ce.SetOptions(new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromSeconds(300)));

                        await using var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, connection, tr,
                            commandText: @"select * from " + tableName + " limit 0",
                            commandBehavior: CommandBehavior.Default,
                            cancellationToken: cancellationToken).ConfigureAwait(false);
                        var schemaTable = await dataReader.GetSchemaTableAsync(cancellationToken);

                        return TableSchemaProvider.CreateSchema(schemaTable);
                    }).ConfigureAwait(false);
        }

        #endregion

        #region Массовые операции с таблицами

        public TOutcome CreateOutcome<TOutcome>()
            where TOutcome : SchemableRelationalOutcome, new()
        {
            var outcome = new TOutcome();
            outcome.DataSchema = new TableSchemaCollection();
            outcome.Data = new DataSet();
            outcome.AllRowsCount = 0;
            return outcome;
        }

        /// <summary>
        /// Создание локальных таблиц
        /// </summary>
        /// <param name="cancellationToken">Отмена работы API</param>
        public async Task CreateLocalTablesAsync(RelationalOutcome outcome, string tableName, string[] keyColumns,
            bool isGlobalTable, CacheInfo cacheInfo, CancellationToken cancellationToken)
        {
            // The local table, the session record and the key and index changes each run as
            // separate statements on one connection, with no transaction around them.
            var dbAccess = GetDbAccess(Arguments);

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken);

            // создание таблиц кэширования
            var tableSchema = outcome.DataSchema.ItemByIndex(0);
            // Only the first schema in the outcome is created. Non-global tables are created
            // unlogged.
            await CreateTableAsync(dbAccess, cn, tableSchema, cacheInfo.CacheSchema, !isGlobalTable, cancellationToken);

            // Добавление записи о сеансе
            var script = $@"
insert into {ListCacheSchema.TABLE_SES} (db_id, object_id, version_id, user_id, session, begin_time)
select {cacheInfo.DatabaseId}, {cacheInfo.ObjectId}, {cacheInfo.VersionId}, {cacheInfo.UserId},
  {DbUtilities.ToDbAwareString(cacheInfo.SessionId)}, {DbUtilities.ToDbAwareString(DateTime.UtcNow)}
";

            await dbAccess.ExecuteNonQueryAsync(Arguments, cn,
                commandText: script,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            // Adds the primary key on __id. Running it a second time on the same table fails,
            // because the table already has a primary key.
            await AlterTableAsync(dbAccess, cn, tableName, keyColumns, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Записывает данные в кэш.
        /// </summary>
        /// <param name="outcome">Исходящий набор данных</param>
        /// <param name="dataSourceType">Тип source - таблица/временная таблица</param>
        /// <param name="tableName">Таблица</param>
        /// <param name="targetTableSchema">Схема целевой таблицы кэша. Если null, то схемой будет схема результата outcome</param>
        /// <param name="tableIndex">Индекс таблицы в исходящем наборе данных</param>
        /// <param name="keyColumns">ключевые колонки</param>
        /// <param name="mergingColumns">Колонки для слияния наборов</param>
        /// <param name="addMissingRecords">Добавлять отсутствующие записи при слиянии</param>
        /// <param name="cancellationToken">Отмена работы API</param>
        public async Task<CacheWriteResult> WriteToCacheAsync(RelationalOutcome outcome,
            DataSourceTypes dataSourceType, string tableName, TableSchema targetTableSchema, int tableIndex,
            string[] keyColumns, string[] mergingColumns, bool addMissingRecords, string[] allColumns,
            CancellationToken cancellationToken)
        {
            if (dataSourceType != DataSourceTypes.Table && dataSourceType != DataSourceTypes.TempTable)
                throw new PlatformException($"Тип {dataSourceType} не используется при записи в кэш", DBErrors.INVALID_OPERATION);

            var dbAccess = GetDbAccess(Arguments);
            var result = new CacheWriteResult();
            var ds = outcome.Data;
            var dataTable = ds.Tables[tableIndex];
            var tableSchema = targetTableSchema ?? outcome.DataSchema[tableIndex];

            // Existing __id values must accept nulls and be writable, so that incoming rows
            // without an id can still be written.
            if (dataTable.Columns.Contains(COLUMN_ID))
            {
                dataTable.Columns[COLUMN_ID].AllowDBNull = true;
                dataTable.Columns[COLUMN_ID].ReadOnly = false;
            }
            if (dataTable.Columns.Contains(PgDataAdapterMixin.STATE_KEY))
            {
                dataTable.Columns[PgDataAdapterMixin.STATE_KEY].AllowDBNull = true;
            }

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken); // локальный или глобальный кэш

            // Создание таблицы кэша
            if (dataSourceType == DataSourceTypes.Table &&
                !await dbAccess.TableExistsAsync(Arguments, cn, tableName, cancellationToken))
            {
                await CreateTableAsync(tableSchema, null, false, cancellationToken);
            }

            // The clearing, id allocation and bulk write share this transaction, so a failure
            // leaves the previous contents in place.
            await using var tr = await cn.BeginTransactionAsync(cancellationToken);

            // Запись данных в кэш
            if (Settings.Strategy != ListCacheStrategies.MergeSets)
            {
                // Очистка временной таблицы кэша
                if (dataSourceType == DataSourceTypes.TempTable)
                {
                    await dbAccess.ExecuteNonQueryAsync(Arguments, cn, tr,
                        commandText: $"delete from {tableName}",
                        cancellationToken: cancellationToken).ConfigureAwait(false);
                }

                // Обеспечение идентификаторов записей
                if (!dataTable.Columns.Contains(COLUMN_ID))
                {
                    using var idEnum = dbAccess.GetUniqueIdEnumerator(Arguments, cn, tr,
                        tableName, ds.Tables.Count * (ds.Tables.Count == 1 ? 1 : 100), null, "id", cancellationToken,
                        dataTable.Rows.Count).GetEnumerator();

                    // __id becomes column 0 so that the data columns line up with the schema,
                    // where __id is also put first below.
                    dataTable.Columns.Add(new DataColumn(COLUMN_ID, typeof(int)));
                    dataTable.Columns[COLUMN_ID].SetOrdinal(0);
                    foreach (DataRow row in dataTable.Rows)
                    {
                        // MoveNext is not checked, so the source must yield at least one id for
                        // every row.
                        idEnum.MoveNext();
                        row[COLUMN_ID] = idEnum.Current;
                    }

                    var schemaColumns = tableSchema.Columns;
                    schemaColumns[COLUMN_ID] = new ColumnSchema(new DataColumn(COLUMN_ID, typeof(int)))
                    {
                        ColumnOrdinal = 0
                    };
                    // Renumbers the schema ordinals from 0 up to the __id entry and stops there.
                    // Columns after it keep their old ordinals.
                    for (int c = 0; c < tableSchema.Count; ++c)
                    {
                        var csch = schemaColumns[c];
                        csch.ColumnOrdinal = c;
                        if (csch.ColumnName.ToLower() == COLUMN_ID)
                            break;
                    }
                }
            }

            // The whole DataSet is written to the table, not only the table at tableIndex.
            var rc = await ((DbDataAdapter)(await cn.CreateDataAdapterAsync(cancellationToken)))
                .WriteToServerAsync(ds, false, cancellationToken, tr, tableName: tableName).ConfigureAwait(false);

            await tr.CommitAsync(cancellationToken);

            result.RowCount = rc;
            return result;
        }

        /// <summary>
        /// Создание таблицы кэша
        /// </summary>
        /// <param name="tableSchema">Схема таблицы</param>
        /// <param name="dbSchema">Схема размещения таблицы</param>
        /// <param name="createUnloggedTable">Создавать нежернальную таблицу (без записи в WAL)</param>
        /// <param name="cancellationToken">Отмена работы API</param>
        public async Task<string> CreateTableAsync(TableSchema tableSchema, string dbSchema,
            bool createUnloggedTable, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(Arguments);

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken)
                .ConfigureAwait(false);
            return await CreateTableAsync(
                    dbAccess, cn, tableSchema, dbSchema, createUnloggedTable, cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task<string> CreateTableAsync(DbAccess dbAccess, DbConnection cn, TableSchema tableSchema,
            string dbSchema, bool createUnloggedTable, CancellationToken cancellationToken)
        {
            // A null database schema leaves the name unqualified. An empty string still adds a
            // leading dot.
            var tableName = dbSchema + (dbSchema is not null ? "." : "") + tableSchema.TableName;

            const string colId = COLUMN_ID;
            // Every cache table gets an integer __id column, which AlterTableAsync later uses as
            // the primary key. The passed schema object is changed as a side effect.
            if (!tableSchema.Contains(colId))
            {
                tableSchema.Columns.Add(colId, new ColumnSchema(new DataColumn(colId, typeof(int)), colId));
            }

            var columns = tableSchema.GetColumnsDeclaration(false);

            var script = $@"create {(createUnloggedTable ? "unlogged " : null)}table if not exists {tableName} ({
                string.Join(",\n  ", columns.Values.ToArray()
            )});";

            await dbAccess.ExecuteNonQueryAsync(Arguments, cn, commandText: script,
                    cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            return tableName;
        }

        /// <summary>
        /// Перестройка таблицы
        /// </summary>
        /// <param name="tableName">Имя таблицы</param>
        /// <param name="keyColumns">Имена ключевых колонок</param>
        /// <param name="cancellationToken">Отмене процесса</param>
        public async Task AlterTableAsync(string tableName, IEnumerable<string> keyColumns,
            CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(Arguments);

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken)
                .ConfigureAwait(false);
            await AlterTableAsync(dbAccess, cn, tableName, keyColumns, cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task AlterTableAsync(DbAccess dbAccess, DbConnection cn, string tableName,
            IEnumerable<string> keyColumns, CancellationToken cancellationToken)
        {
            // The primary key statement and the index statements run as one batch. An index is
            // created for each key column, and the indexes are left unnamed.
            var sb = new StringBuilder($"alter table {tableName} add primary key ({COLUMN_ID});");
            if (keyColumns is not null)
            {
                foreach (var keyColumn in keyColumns)
                {
                    sb.AppendLine($"create index on {tableName} ({keyColumn});");
                }
            }

            await dbAccess.ExecuteNonQueryAsync(Arguments, cn, commandText: sb.ToString(),
                cancellationToken: cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Запись данных в кэш
        /// </summary>
        /// <param name="tableSchema">Таблица-схема</param>
        /// <param name="tableName">Имя таблицы</param>
        /// <param name="cancellationToken">Отмена работы API</param>
        public async Task<int> WriteToCacheAsync(TableSchema tableSchema, DataTable dataTable, string tableName,
            CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(Arguments);

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken)
                .ConfigureAwait(false);
            // Writes a single DataTable on its own connection. The table schema argument is not
            // used.
            return await dbAccess.WriteToServerAsync(Arguments, cn, dataTable, tableName, cancellationToken)
                .ConfigureAwait(false);
        }

        #endregion
    }
}
