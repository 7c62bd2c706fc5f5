/*
 * Keeps a list cache in PostgreSQL. InitializeAsync creates the bookkeeping tables for databases,
 * users, objects, versions and sessions. The private helpers find or register ids in those tables
 * by selecting, then inserting with "on conflict do nothing", then selecting again. The public
 * table methods create per-list cache tables, add a key and indexes, and bulk-write rows. Those
 * public methods share the lazily built Arguments and open a connection per call unless the caller
 * passes one. Column checks and table schemas are memoized in the injected memory cache with a
 * 300-second sliding expiry.
 */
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
    using DbAccess = Allabex.DbClient.DbAccess;

    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        #region Константы

        private const string PREFIX_COL_SRV = "___";
        /// <summary>
        /// Synthetic integer column that CreateTableAsync adds to every cache table and that
        /// AlterTableAsync turns into the primary key.
        /// </summary>
        private const string COLUMN_ID = "__id";
        public const string COLUMN_STAMP = "stamp";

        #endregion

        #region Поля

        /// <summary>
        /// Written only through LazyInitializer inside the Arguments property; read it through that
        /// property so it is built before use.
        /// </summary>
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
            // Only stores the dependencies; no connection settings are read or connection opened
            // until Arguments is first touched.
            m_settings = settings;
            m_memoryCache = memoryCache;
            m_dbAccessProvider = dbAccessProvider;
            m_loggerFactory = loggerFactory;
        }

        #endregion

        #region Свойства

        public ListCacheSettings Settings => m_settings;

        /// <summary>
        /// On first access, takes the connection settings that the settings object builds from the
        /// DbAccessProvider. It sets their PoolTransactions flag from ListCacheSettings and wraps
        /// them. LazyInitializer may run the factory more than once under a race, but every caller
        /// then sees the one stored instance.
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
            // Reading Arguments first forces lazy creation from the settings, so the given
            // connection settings then replace those on the shared instance used by every later
            // public table operation.
            Arguments.SetConnectionSettings(connectionSettings);
        }

        #endregion

        #region Выделение блокировки

        /// <summary>
        /// Packs a lock mode and a cache's DatabaseId/ObjectId into one int and pairs it with the
        /// session hash. A null cacheInfo leaves only the mode bits.
        /// </summary>
        private static Tuple<int, int> GetLock(LockMode mode, CacheInfo cacheInfo, int sessionHash = 0)
        {
            // The mode occupies three bits, so only values 0..7 fit; larger values are rejected
            // rather than silently truncated.
            if ((int)mode > 7)
                throw new ArgumentException("LockMode больше 8", nameof(mode));

            // Mode goes into bits 29-31. For mode 1 that is 0x20000000; any mode of 4 or more sets
            // the sign bit, so the id is negative.
            var lockId = (((int)mode) & 7) << 29;
            if (cacheInfo is not null)
            {
                // DatabaseId is masked to 14 bits and shifted into bits 15-28; ObjectId is masked
                // to 15 bits in bits 0-14. Example: mode 1, DatabaseId 2, ObjectId 3 gives
                // 0x20000000 | 0x10000 | 0x3 = 0x20010003. Ids above the masks wrap and can share
                // a value.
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
            // Uses the arguments passed in rather than the shared Arguments property, so the
            // bookkeeping tables can live on a different connection.
            var dbAccess = GetDbAccess(arguments);

            // Every statement is idempotent ("if not exists"), so initialization can run on each
            // start. The alter statement gives an existing ls_databases table the version column
            // if it lacks it.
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
        /// Returns the id and stored version for a (server, database) pair, registering the pair if
        /// absent. When the row is new, the returned version is the one passed in. If even the
        /// re-select finds nothing, the id is null.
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
                // With "on conflict ... do nothing", PostgreSQL returns no row when another
                // session inserted the same pair first. ExecuteScalar then yields nothing, and the
                // cast gives null.
                script = $@"
insert into {ListCacheSchema.TABLE_DB} (server, database, version)
values ({DbUtilities.ToDbAwareString(server)}, {DbUtilities.ToDbAwareString(database)}, {DbUtilities.ToDbAwareString(version)})
on conflict on constraint unique_{ListCacheSchema.TABLE_DB} do nothing
returning id;";

                id = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                    commandText: script,
                    cancellationToken: cancellationToken).ConfigureAwait(false) as int?;
                ver = version;
                // A null id here means the insert lost that race, so the row written by the other
                // session is read back together with its stored version.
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

        /// <summary>
        /// Overwrites the version text of one ls_databases row identified by the id obtained from
        /// GetDatabaseIdAsync.
        /// </summary>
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
            // The highest id among the version rows for this database/object pair is taken as the
            // current version. With no rows, max returns NULL, which the cast turns into null.
            var script = $@"
select max(id) from {ListCacheSchema.TABLE_VERSION}
where db_id = {dbId} and object_id = {objectId}";

            var r = await GetDbAccess(arguments).ExecuteScalarAsync(arguments, cn,
                commandText: script,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            return r as int?;
        }

        /// <summary>
        /// Looks up, then registers, then re-reads the id for an object code, the same pattern as
        /// GetDatabaseIdAsync. The "is not int" tests treat both null and DBNull as "not found".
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

            // Reached when the insert hit the unique constraint because another session inserted
            // the same code concurrently; the concurrently inserted id is read back.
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
        /// Resolves a user name to its ls_users id in three steps: select, then insert ignoring
        /// conflicts, then re-select. The result is null only when every step returns no integer.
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

        /// <summary>
        /// Reports whether a column exists, from information_schema. An empty table name returns
        /// false immediately and is not cached.
        /// </summary>
        private async Task<bool> ColumnExistsAsync(IDbSessionContext arguments, DbConnection cn,
            DbTransaction tr, string tableName, string columnName, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(tableName))
                return false;

            // The cache key depends only on "table.column", not on the connection. A result,
            // including false, is therefore reused for every caller until it has been unread for
            // 300 seconds.
            return await m_memoryCache.GetOrCreateAsync(CacheKeys.GetKeyValue(tableName + "." + columnName, "col#"),
                async ce =>
                {
                    ce.SetOptions(new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromSeconds(300)));

                    // A schema-qualified name such as "s.t" is split so the lookup can filter on
                    // table_schema. An unqualified name matches that table in any schema.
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

        /// <summary>
        /// Returns the column layout of an existing table, or null for an empty name. The result is
        /// cached per table name with the same 300-second sliding expiry.
        /// </summary>
        private async Task<TableSchema> GetTableSchemaAsync(IDbSessionContext arguments, DbConnection connection, DbTransaction tr,
            string tableName, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                return null;
            }

            return await m_memoryCache.GetOrCreateAsync(CacheKeys.GetKeyValue(tableName, "schema#"),
                    async ce =>
                    {
                        ce.SetOptions(new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromSeconds(300)));

                        // "limit 0" returns no rows but still yields the reader's column metadata,
                        // which is all that is needed to build the schema.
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

        /// <summary>
        /// Gives an empty result object with an empty schema collection, an empty DataSet and a row
        /// count of 0, ready to be filled by the caller.
        /// </summary>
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
        /// Создание таблицы кэша
        /// </summary>
        /// <param name="tableSchema">Схема таблицы</param>
        /// <param name="dbSchema">Схема размещения таблицы</param>
        /// <param name="createUnloggedTable">Создавать нежернальную таблицу (без записи в WAL)</param>
        /// <param name="cancellationToken">Отмена работы API</param>
        public async Task<string> CreateTableAsync(TableSchema tableSchema, string dbSchema,
            bool createUnloggedTable, CancellationToken cancellationToken)
        {
            // Convenience overload that opens its own connection on the shared Arguments and
            // disposes it once the table has been created.
            var dbAccess = GetDbAccess(Arguments);

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken)
                .ConfigureAwait(false);
            return await CreateTableAsync(
                    dbAccess, cn, tableSchema, dbSchema, createUnloggedTable, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the table name, e.g. dbSchema "cache" and table "t1" give "cache.t1"; a null
        /// dbSchema leaves "t1". Returns the name for use with AlterTableAsync and
        /// WriteToCacheAsync.
        /// </summary>
        public async Task<string> CreateTableAsync(DbAccess dbAccess, DbConnection cn, TableSchema tableSchema,
            string dbSchema, bool createUnloggedTable, CancellationToken cancellationToken)
        {
            var tableName = dbSchema + (dbSchema is not null ? "." : "") + tableSchema.TableName;

            const string colId = COLUMN_ID;
            // The passed tableSchema itself gains the integer __id column when missing, so the
            // caller's schema object is changed and the column is declared in the table.
            if (!tableSchema.Contains(colId))
            {
                tableSchema.Columns.Add(colId, new ColumnSchema(new DataColumn(colId, typeof(int)), colId));
            }

            var columns = tableSchema.GetColumnsDeclaration(false);

            // Declarations are joined one per line. An unlogged table skips the write-ahead log,
            // which speeds writes but in PostgreSQL empties the table after a crash. Because of
            // "if not exists", an existing table with the same name is left as it is.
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
            // Convenience overload that runs the key and index statements on a fresh connection on
            // the shared Arguments.
            var dbAccess = GetDbAccess(Arguments);

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken)
                .ConfigureAwait(false);
            await AlterTableAsync(dbAccess, cn, tableName, keyColumns, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Sends one batch: a primary key on __id, then one unnamed index per key column. The
        /// primary key needs every __id value to be present and unique at call time, otherwise the
        /// whole command fails.
        /// </summary>
        public async Task AlterTableAsync(DbAccess dbAccess, DbConnection cn, string tableName,
            IEnumerable<string> keyColumns, CancellationToken cancellationToken)
        {
            var sb = new StringBuilder($"alter table {tableName} add primary key ({COLUMN_ID});");
            // A null key list adds only the primary key; each name is inserted into the SQL as
            // written, so it must already be a valid column reference.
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
            // Opens a connection on the shared Arguments for the bulk write and disposes it
            // afterwards. The target table must already exist, e.g. from CreateTableAsync.
            var dbAccess = GetDbAccess(Arguments);

            await using var cn = await dbAccess.GetOpenConnectionAsync(Arguments, cancellationToken)
                .ConfigureAwait(false);
            // The returned count is whatever WriteToServerAsync reports for copying dataTable into
            // tableName.
            return await dbAccess.WriteToServerAsync(Arguments, cn, dataTable, tableName, cancellationToken)
                .ConfigureAwait(false);
        }

        #endregion
    }
}
