/*
 * Manages per-database cache versions and cleans up obsolete cache tables in a PostgreSQL store
 * built from the ls_databases, ls_objects, ls_versions and ls_sessions tables. TrySetVersionAsync
 * keeps the last applied version for each "server.database" key in a process-wide dictionary. When
 * a caller brings a different version, it serializes on a per-key semaphore, refreshes the cached
 * database id, and calls IncreaseCacheVersionAsync to insert a fresh version row per object before
 * recording the new database version. GetObjectsAsync supplies object codes and their session
 * counts, and DeleteCacheAsync drops the tables of versions no open session uses. The remaining
 * members reset link stamps, build empty result tables from a description table, and vacuum the
 * database.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.Json;

using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Results;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.MQ.Core;

using Microsoft.Extensions.Caching.Memory;

namespace Allabex.WebNext.ListCache.DbAccess
{
using DbAccess = Allabex.DbClient.DbAccess;

public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
{
    public static string COLUMN_HAS_CHILD = ToSrv("has_child");

    /// <summary>
    /// Inserts one new ls_versions row per object code and returns the affected object ids. It
    /// returns null when there are no objects, the database is unknown, or no code matched
    /// ls_objects. Codes missing from ls_objects are skipped by the join rather than reported.
    /// Server and database must be non-null, since they are trimmed without a check.
    /// </summary>
    public async Task<int[]> IncreaseCacheVersionAsync(CommandArguments arguments, string server, string database, int? dbId, string[] objects
        , CancellationToken cancellationToken)
    {
        // Необходимо обновить данные в ls_versions для всех объектов, если массив объектов не передан
        if (objects == null || objects.Length == 0)
        {
            // GetObjectsAsync opens its own connection, so this lookup happens before this
            // method's connection is opened.
            objects = (await GetObjectsAsync(arguments, server, database, dbId, cancellationToken).ConfigureAwait(false))?.Select(o => o.Code).ToArray();
        }
        if (objects == null || objects.Length == 0) return null;

        server = server.Trim().ToLower();
        database = database.Trim().ToLower();

        await using (DbConnection cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false))
        {
            // The id is looked up only when the caller did not supply one; TrySetVersionAsync
            // passes an id it has already resolved.
            dbId = dbId ?? (await GetDatabaseIdAsync(arguments, cn, server, database, null, cancellationToken).ConfigureAwait(false)).Item1;
            if (dbId == null) return null;

            DbParameter pObjects = GetDbAccess(arguments).CreateParameter("objects", objects);
            string phObjects = GetDbAccess(arguments).GetParameterPlaceholder(pObjects.ParameterName);

            // The id is an int, so interpolating it is just a number, while the codes travel as a
            // single array parameter matched with "= any".
            string script =
$@"
insert into ls_versions (db_id, object_id)
    select {dbId}, o.id from ls_objects o where o.code = any ({phObjects})
    returning object_id;";
            DataSet ds = await GetDbAccess(arguments).ExecuteDataSetAsync(arguments, cn, null, CommandType.Text, script
                , cancellationToken: cancellationToken
                , parameters: pObjects).ConfigureAwait(false);

            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["object_id"])).ToArray();
        }
    }

    /// <summary>
    /// Keyed by lowercased "server.database"; each value pairs the last version applied in this
    /// process with a single-slot semaphore for that key. The version is null until the first
    /// success. Tuples are immutable, so the version is changed by swapping the whole entry.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Tuple<string, SemaphoreSlim>> s_databasesLocks = new();
    /// <summary>
    /// Returns true only when the database exists and its stored version differed from the
    /// requested one, so new version rows were created. It returns false for empty arguments, a
    /// version already applied in this process, a lock wait longer than 5 seconds, or an unknown
    /// database.
    /// </summary>
    public async Task<bool> TrySetVersionAsync(CommandArguments arguments, string server, string database, string version
        , CancellationToken cancellationToken)
    {
        if (string.IsNullOrEmpty(server)) return false;
        if (string.IsNullOrEmpty(database)) return false;
        if (string.IsNullOrEmpty(version)) return false;

        server = server.Trim().ToLower();
        database = database.Trim().ToLower();

        string key = server + "." + database;

        Tuple<string, SemaphoreSlim> t = null;
        SemaphoreSlim sem;
        // Two callers may both miss the key. Only one TryAdd wins; the loser disposes its own
        // semaphore and reads back the winner's entry, so every caller for a key shares one
        // semaphore.
        if (!s_databasesLocks.ContainsKey(key))
        {
            sem = new SemaphoreSlim(1, 1);
            t = Tuple.Create((string)null, sem);
            if (!s_databasesLocks.TryAdd(key, t))
            {
                sem.Dispose();
                t = null;
            }
        }
        if (t == null) s_databasesLocks.TryGetValue(key, out t);

        (string currentVersion, sem) = t;

        // This fast path runs without the lock. It may read a stale version, which only means the
        // check is repeated under the lock below.
        if (currentVersion == version)
        {
            // Версии идентны, таблицы на актуальном состоянии, обновлять не требуется
            return false;
        }

        // On a timeout nothing is changed and false is returned; the caller sees this the same way
        // as "no update needed".
        if (!await sem.WaitAsync(5000, cancellationToken).ConfigureAwait(false))
        {
            cancellationToken.ThrowIfCancellationRequested();
            return false;
        }

        bool res = false;
        try
        {
            // The entry is read again under the lock because another caller may have applied the
            // same version while this one waited.
            s_databasesLocks.TryGetValue(key, out t);
            if (t?.Item1 != version)
            {
                // Обновляем список версий другими процессами, если он актуален, обновлять кэши до сравнения не требуется
                await using (DbConnection cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken))
                {
                    (int? dbId, string dbVer) = await GetDatabaseIdAsync(arguments, cn, server, database, version, cancellationToken).ConfigureAwait(false);
                    if (dbId.HasValue)
                    {
                        // The database id in the memory cache is refreshed whenever the id is
                        // found, even if the versions already match.
                        m_memoryCache.Set(CacheKeys.GetDbKey(server, database), dbId);    // Обновить кэшированные значения
                        // The order matters. If either call throws, the TryUpdate below is
                        // skipped, so the in-process version stays old and the next call repeats
                        // the work.
                        if (dbVer != version)
                        {
                            // Необходимо обновить данные в ls_versions
                            await IncreaseCacheVersionAsync(arguments, server, database, dbId, null, cancellationToken).ConfigureAwait(false);
                            // Необходимо обновить данные в ls_databases
                            await UpdateDatabaseVersionAsync(arguments, cn, dbId.Value, version, cancellationToken).ConfigureAwait(false);
                            res = true;
                        }
                    }

                    // This also runs when the database id was not found. The version is then
                    // recorded anyway, and later calls with the same version return false at the
                    // fast path. The comparand is the tuple read under the lock, so the swap
                    // succeeds unless the entry was replaced outside this method.
                    s_databasesLocks.TryUpdate(key, Tuple.Create(version, sem), t);
                }

            }
        }
        finally
        {
            sem.Release();
        }
        return res;
    }

    /// <summary>
    /// Opens a connection and delegates to the private overload, which does all the work on that
    /// one connection.
    /// </summary>
    public async Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, string server, string database, int[] objects
        , CancellationToken cancellationToken)
    {
        await using (DbConnection cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false))
        {
            return await DeleteCacheAsync(arguments, cn, server, database, objects, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Here objects are ids from ls_objects, not codes. A null or empty array means every object of
    /// the database. It returns null when the database id is unknown, otherwise an EmptyResult.
    /// </summary>
    private async Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, DbConnection cn, string server, string database, int[] objects
        , CancellationToken cancellationToken)
    {
        DbAccess dbAccess = GetDbAccess(arguments);
        (int? dbId, _) = await GetDatabaseIdAsync(arguments, cn, server, database, null, cancellationToken).ConfigureAwait(false);
        if (dbId == null) return null;

        // Получаем информацию по удаляемым версиям
        var objectsIds = new Dictionary<int, Tuple<string, List<int>>>();

        // Without a filter, the placeholder is null and both scripts prefix the filter line with
        // "--". That comments out the whole "any (...)" condition, including its "and", so the SQL
        // stays valid.
        var pObjects = objects == null || objects.Length == 0 ? null : dbAccess.CreateParameter("objects", objects);
        string phObjects = pObjects != null ? dbAccess.GetParameterPlaceholder(pObjects.ParameterName) : null;

        // Удаляем версии, которые не поддерживаются ни одной открытой сессией
        string script =
$@"
select rn, version, object_id, code, db_id
from
    (
        select t.id as version, o.id as object_id, o.code, db_id,
               row_number() over (partition by db_id, object_id order by t.id desc) rn
        from ls_versions t
        inner join ls_objects o on t.object_id = o.id
        where t.db_id = {dbId}
            {(phObjects == null ? "--" : "")} and t.object_id = any ({phObjects})
            and not exists (select * from ls_sessions ls where ls.object_id = t.object_id and ls.version_id = t.id and ls.end_time is null)
    ) t
order by version;";
        DataSet ds = await dbAccess.ExecuteDataSetAsync(arguments, cn, null, CommandType.Text, script
                , cancellationToken: cancellationToken
                , parameters: new[] { pObjects }).ConfigureAwait(false);

        if (ds.Tables.Count > 0)
        {
            // Rows come from versions no open session uses, numbered newest first per object. For
            // example, unused versions 10, 12 and 15 get rn 3, 2 and 1, so 12 and 10 are queued
            // and 15 is kept. If 15 had an open session, it would be filtered out, 12 would become
            // rn 1 and survive.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                int objId = Convert.ToInt32(row["object_id"]);
                if (!objectsIds.ContainsKey(objId))
                {
                    // An entry may be created with an empty list; such entries are skipped by the
                    // Count filter before deletion.
                    objectsIds[objId] = new Tuple<string, List<int>>(row["code"].ToString(), new List<int>());
                }

                int rn = Convert.ToInt32(row["rn"]);
                int version = Convert.ToInt32(row["version"]);
                if (rn > 1)
                {
                    // Эту версию можно поудалять, но сначала сбрасываем таблицу
                    objectsIds[objId].Item2.Add(version);
                }
            }
        }

        // Удаляем версии, которые не связаны ни с одной открытой сессей, но никогда не удалялись (пытались удалить, но не смогли)
        script =
$@"
select id as object_id, code from ls_objects o
where {(phObjects == null ? "--" : "")} o.id = any ({phObjects}) and
    exists (
        select * from ls_sessions ls
        where ls.object_id = o.id and ls.db_id = {dbId} and ls.version_id is null
            and not exists (
                select * from ls_sessions ls2
                where ls.object_id = ls2.object_id and ls.db_id = ls2.db_id and ls2.version_id is null and ls2.end_time is null
            )
            and exists (
                select * from ls_sessions ls3
                where ls.object_id = ls3.object_id and ls.db_id = ls3.db_id and ls3.version_id is not null
            )
    );";
        ds = await dbAccess.ExecuteDataSetAsync(arguments, cn, null, CommandType.Text, script
                , cancellationToken: cancellationToken
                , parameters: new[] { pObjects }).ConfigureAwait(false);

        if (ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                int objId = Convert.ToInt32(row["object_id"]);
                if (!objectsIds.ContainsKey(objId))
                {
                    objectsIds[objId] = new Tuple<string, List<int>>(row["code"].ToString(), new List<int>());
                }

                // Here 0 marks the unversioned tables of an object. The second query selected
                // objects that have closed sessions with a null version and at least one versioned
                // session, but no open unversioned session.
                objectsIds[objId].Item2.Add(0);
            }
        }

        // Очищаем всё найденное
        foreach (Tuple<string, List<int>> idsValue in objectsIds.Values.Where(t => t != null && t.Item2.Count > 0))
        {
            // Each version is dropped by a separate command. An exception stops the loop with the
            // earlier drops already done. Any version id of 0 or less is passed as null, meaning
            // the unversioned tables.
            foreach (int version in idsValue.Item2)
            {
                string objCode = idsValue.Item1;
                string dbSchema = CacheTables.GetDbSchema(dbId.Value, objCode);

                await DeleteVersionAsync(arguments, cn, dbSchema, (version <= 0 ? null : (int?)version), cancellationToken).ConfigureAwait(false);
            }
        }

        return new EmptyResult();
    }

    /// <summary>
    /// Drops the cache table, its description table and the links table for one schema and version.
    /// Because of "if exists", repeating it is harmless. For a null version the two delete
    /// statements are commented out, which avoids a "= " with nothing after it and leaves the
    /// session and version rows untouched.
    /// </summary>
    private async Task DeleteVersionAsync(CommandArguments arguments, DbConnection cn, string dbSchema, int? version
        , CancellationToken cancellationToken)
    {
        string gcache = CacheTables.GetCacheTable(dbSchema, version);
        string gcache_desc = CacheTables.GetDescriptionTableName(gcache);
        string glinks = CacheTables.GetLinksTable(dbSchema, version);

        string script =
$@"
drop table if exists {gcache};
drop table if exists {gcache_desc};
drop table if exists {glinks};

{(version == null ? "--" : "")}delete from ls_sessions where version_id = {version};
{(version == null ? "--" : "")}delete from ls_versions where id = {version};";

        await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, script
            , cancellationToken: cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Object codes come from schema names in information_schema. A schema named with this
    /// database's prefix followed by "Orders" yields the code "orders". For each code, the second
    /// query takes the newest version, or null if the object has none, and counts the matching open
    /// sessions, where end_time is null. "is not distinct from" lets a null version match sessions
    /// whose version_id is null.
    /// </summary>
    public async Task<ListCacheObject[]> GetObjectsAsync(CommandArguments arguments, string server, string database, int? dbId
        , CancellationToken cancellationToken)
    {
        server = server.Trim().ToLower();
        database = database.Trim().ToLower();

        await using (DbConnection cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false))
        {
            dbId = dbId ?? (await GetDatabaseIdAsync(arguments, cn, server, database, null, cancellationToken).ConfigureAwait(false)).Item1;
            if (dbId == null) return null;

            // Выбираем все схемы, которые начинаются с префикса для схем этой базы
            string script =
$@"
select schema_name
from information_schema.schemata
where schema_name like '{CacheTables.GetDbSchemaPrefix(dbId.Value)}%';";
            DataSet ds = await GetDbAccess(arguments).ExecuteDataSetAsync(arguments, cn, null, CommandType.Text, script
                , cancellationToken: cancellationToken).ConfigureAwait(false);
            string[] objects = ds.Tables[0].Rows.Cast<DataRow>().Select(row => row[0].ToString().Remove(0, CacheTables.GetDbSchemaPrefix(dbId.Value).Length).ToLower()).ToArray();
            DbParameter pObjects = GetDbAccess(arguments).CreateParameter("objects", objects);
            string pn = GetDbAccess(arguments).GetParameterPlaceholder(pObjects.ParameterName);

            // Выбираем всю информацию по объектам
            script =
$@"
select code, version, count(case when end_time is null then 1 end)
from (
    select code, version, s.end_time
    from (
        select version, object_id, code
        from (
            select v.id as version, o.id as object_id, o.code, db_id,
                   row_number() over (partition by db_id, object_id order by v.id desc) rn
            from ls_versions v
            inner join ls_objects o on v.object_id = o.id
            where v.db_id = {dbId}
              and o.code = any ({pn})
        ) v
        where rn = 1

        union all 
        select null as version, id, code
        from ls_objects o
        where o.code = any ({pn})
          and not exists(select * from ls_versions v where v.object_id = o.id and v.db_id = {dbId})
    ) u
    inner join ls_sessions s on u.object_id = s.object_id
    where s.db_id = {dbId}
      and s.version_id is not distinct from u.version
    
    union all
    select code, null as version, 'infinity'::timestamp as end_time
    from ls_objects o
    where o.code = any ({pn})
      and not exists(select * from ls_sessions s where s.object_id = o.id)
) a
group by version, code;";
            // An object with no sessions at all gets one row with an 'infinity' end_time, so it
            // still appears with count 0. An object whose sessions all belong to other versions
            // produces no row.
            ds = await GetDbAccess(arguments).ExecuteDataSetAsync(arguments, cn, null, CommandType.Text, script
                , cancellationToken: cancellationToken
                , parameters: pObjects).ConfigureAwait(false);

            // An unaliased count(...) column is named "count" by PostgreSQL. A null version,
            // meaning no ls_versions row, becomes 0.
            var result = ds.Tables[0].Rows.Cast<DataRow>().Select(row => new { row, code = row["code"].ToString(), })
                         .Select(c => new { c, version = c.row["version"] as int? ?? 0 })
                         .Select(c => new { c, Count = Convert.ToInt32(c.c.row["count"]) })
                         .Select(c => new ListCacheObject(c.c.c.code, c.c.version, c.Count))
                         .ToList();

            return result.ToArray();
        }
    }

    /// <summary>
    /// Resets stamp to a single zero byte in the global links table and returns the number of rows
    /// changed. A negative percentage does nothing and returns 0. At 100 or more, every row is
    /// reset. Otherwise each row is picked independently with probability percentage/100, so 25
    /// gives 0.25 and roughly a quarter of the rows. At 0 the update still runs but matches no row.
    /// </summary>
    public async Task<int> ClearCacheStampsAsync(CommandArguments arguments, int percentage, CacheTables cacheTables
        , CancellationToken cancellationToken)
    {
        if (percentage < 0) return 0;

        bool allRows = percentage >= 100;
        string g_links = cacheTables.GlobalLinksTableName;
        string query = $"update {g_links} set stamp = '\\x00'::bytea " + (allRows ? "" : " where random() < :v_percentage");

        await using (DbConnection cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false))
        {
            var parameters = new DbParameter[1];
            if (!allRows)
            {
                parameters[0] = GetDbAccess(arguments).CreateParameter("percentage", percentage / 100.0);
            }
            int rows = await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, query
                                                                        , cancellationToken: cancellationToken
                                                                        , parameters: allRows ? null : parameters).ConfigureAwait(false);
            return rows;
        }
    }

    /// <summary>
    /// Reads the description table and keeps, for each ColumnName, the row with the lowest
    /// COLUMN_ID among rows whose DataType is set. It optionally limits the result to the given
    /// column names, returns the rows in COLUMN_ID order, and turns them into a TableSchema.
    /// </summary>
    private async Task<TableSchema> GetTableSchemaAsync(IDbSessionContext arguments, DbConnection cn, string dscTableName
        , IEnumerable columns, CancellationToken cancellationToken)
    {
        DbAccess dbAccess = GetDbAccess(arguments);
        string dsc = dscTableName;
        DbParameter pColumns = columns == null ? null : dbAccess.CreateParameter("columns", ParameterDirection.Input, columns);
        string phColumns = pColumns == null ? null : dbAccess.GetParameterPlaceholder(pColumns.ParameterName);

        StringBuilder sb = new StringBuilder();
        sb.AppendLine(
@$"
with dsc_rows as (
    select *, row_number() over (partition by ColumnName order by {COLUMN_ID}) as __row_num
    from {dsc}
    where DataType is not null
          {(phColumns == null ? null : $"and ColumnName = any ({phColumns})")}
)
select * from dsc_rows where __row_num = 1
order by {COLUMN_ID};
");

        DataSet ds = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, cn, null, CommandType.Text, sb.ToString()
                , cancellationToken: cancellationToken
                , parameters: new[] { pColumns }).ConfigureAwait(false);

        TableSchema tableSchema = TableSchemaProvider.CreateSchema(ds.Tables[0], false);

        return tableSchema;
    }

    /// <summary>
    /// Returns null when no columns are requested or when any requested column is missing from the
    /// global cache table's description. Otherwise it returns a copy of the sample outcome holding
    /// one empty table with the schema's columns and no rows.
    /// </summary>
    public async Task<DocumentListOutcome> GetEmptyNoCacheTableAsync(CommandArguments arguments, string[] noCacheColumns, CacheTables cacheTables
                                                                    , DocumentListOutcome sampleDocumentListOutcome, CancellationToken cancellationToken)
    {
        if (noCacheColumns == null || noCacheColumns.Length == 0) return null;

        string g_dsc = CacheTables.GetDescriptionTableName(cacheTables.GlobalCacheTableName);

        TableSchema tableSchema = await GetTableSchemaAsync(arguments, null, g_dsc, noCacheColumns, cancellationToken).ConfigureAwait(false);
        if (noCacheColumns.Any(column => !tableSchema.Contains(column)))
        {
            return null;
        }

        // Схема готова, теперь формируем ответ
        DocumentListOutcome outcome = new DocumentListOutcome(sampleDocumentListOutcome)
        {
            Data = new DataSet(),
            DataSchema = new TableSchemaCollection { tableSchema }
        };

        // ... сначала данные
        outcome.Data.Tables.Add(tableSchema.CreateDataTableBySchema());

        return outcome;
    }

    /// <summary>
    /// VACUUM FULL rewrites every table to reclaim space and holds an exclusive lock on each table
    /// while doing so; ANALYZE then refreshes planner statistics. PostgreSQL refuses to run it
    /// inside a transaction block.
    /// </summary>
    public async Task CleanDbAsync(CommandArguments arguments, CancellationToken cancellationToken)
    {
        await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, null, CommandType.Text, "vacuum full analyze;"
            , cancellationToken: cancellationToken).ConfigureAwait(false);
    }
}
}
