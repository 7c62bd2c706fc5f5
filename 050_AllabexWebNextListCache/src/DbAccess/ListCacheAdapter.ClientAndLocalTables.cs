/*
 * Builds and renumbers a per-client PostgreSQL row table over cached list data, and creates the
 * local or global cache tables that hold that data. BuildClientDataTableAsync puts all its
 * statements into one SQL batch: an advisory lock, an optional initial insert of row keys, an
 * optional filter marking pass and an optional renumbering by sort order. The cached rows are read
 * through a union query from GetCacheTablesUnionAsync, which is reused in each statement. Once the
 * batch has run, it counts rows to report the total and filtered sizes. CreateLocalTablesAsync
 * creates a cache table with typed key columns, indexes and a jsonb values column, plus its
 * description table.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using Allabex.Core.DomainObjects.Caching;
using
    Allabex.Core.Data.Pg; 
using
    Allabex.Core.DomainObjects.Adapters; 
using Allabex.Core.Data;
using Allabex.Core.Performance;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.Utilities;
using Allabex.DbClient.Interfaces;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.WebNext.ListCache.DbAccess
{
  public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
  {

    /// <summary>
    /// Returns the schema produced when the table is first created (null otherwise), the total row
    /// count and the filtered row count. When initial is true, the counter table is created and
    /// filled, and allRowsCount is recounted. Otherwise the caller's allRowsCount is passed back
    /// unchanged. A filteredCount of -1 means the filtered count was not recomputed.
    /// </summary>
    public async Task<Tuple<TableSchema, int, int>> BuildClientDataTableAsync(
                      CommandArguments arguments, TableSchema tableSchema, TableSchema tableSchemaNocache,
                      string columnChecked, string columnCheckedOrder, 
                      string columnRelKey, string columnRelUp,
                      Tuple<string, bool>[] arrSortColumns, Tuple<string, bool>[] arrDefaultSortColumns,
                      string filterCondition, string[] arrFilterColumns, CacheTables cacheTables, DocumentListAdjuster dataAdjuster,
                      bool initial, bool? cached, int allRowsCount, CacheInfo cacheInfo, int[] exLinks,
                      CancellationToken cancellationToken)
    {
      using var performance = new DebugPerformanceCounter(false, true,"#######  ListCacheAdapter. BuildClientDataTableAsync");

      // The connection is disposed asynchronously when the method returns, so every command below
      // shares this one session.
      await using var connection = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);

      var tableClientData = cacheTables.RecordsNewTableName;
      var tableNocacheData = cacheTables.NocacheTableName;
      var tableCounterName = cacheTables.ClientDataTableName;
      var tableFilterCounterName = cacheTables.ClientDataFilterCounterTableName;
      var tableFilterTreeName = cacheTables.FilteredTreeTableName;

      // If the caller passes no schema, it is read from the new-records table.
      tableSchema = tableSchema ?? await GetTableSchemaAsync(arguments, connection, null, tableClientData, cancellationToken).ConfigureAwait(false);

      var closeCode = dataAdjuster.CloseCode;
      var closeCodeUnique = dataAdjuster.CloseCodeUnique;
      var uniqueCode = !string.IsNullOrEmpty(closeCodeUnique);
      // A relation column is copied only when it exists in the schema and is not one of the
      // close-code columns. Otherwise the insert would list the same column twice.
      var relKeyColumn = !string.IsNullOrEmpty(columnRelKey) &&
                   !columnRelKey.Equals(closeCode, StringComparison.OrdinalIgnoreCase) &&
                   !columnRelKey.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase) &&
                   tableSchema.Contains(columnRelKey);
      var relUpColumn = !string.IsNullOrEmpty(columnRelUp) &&
                        !columnRelUp.Equals(closeCode, StringComparison.OrdinalIgnoreCase) &&
                        !columnRelUp.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase) &&
                        tableSchema.Contains(columnRelUp);

      // Rows in the counter table are matched to cached rows by the unique close code when there
      // is one, and by the plain close code otherwise.
      var joinColumn = uniqueCode ? closeCodeUnique : closeCode;

      // Both key columns must exist in the schema, because every statement below joins on them.
      if (!tableSchema.Contains(closeCode)) throw new Exception("Не найден закрытый ключ");
      if (uniqueCode && !tableSchema.Contains(closeCodeUnique)) throw new Exception("Не найден уникальный закрытый ключ");

      // Joins to the nocache table use the unique close code only when that table and its schema
      // are present and its schema has that column. In every other case they fall back to the
      // plain close code.
      var nocacheCondition = tableNocacheData != null &&
                             tableSchemaNocache != null &&
                             uniqueCode &&
                             tableSchemaNocache.Contains(closeCodeUnique);

      var joinNocacheColumn = nocacheCondition ? closeCodeUnique : closeCode;

      TableSchema outcome;

      // Only the initial build creates the counter and filter-counter tables. A later call only
      // updates the existing tables.
      if (initial)
      {
        outcome = await CreateClientDataTableAsync(arguments, connection, dataAdjuster, tableCounterName, tableFilterCounterName, 
                                                          tableSchema, cacheTables, columnChecked, columnCheckedOrder, 
                                                          columnRelKey, columnRelUp, 
                                                          cancellationToken).ConfigureAwait(false);
      }
      else
      {
        outcome = null;
      }

      // An empty exLinks array counts as no parameter. The same parameter object goes into the
      // union builder and into the final execution.
      var exLinksParameter = (exLinks == null || exLinks.Length <= 0) ? null : GetDbAccess(arguments).CreateParameter("exLinks", exLinks);

      // collectSql is a subquery over all cache tables. It is embedded as the source for the
      // insert, the filter pass and the sort pass.
      var collectSql = await GetCacheTablesUnionAsync(arguments, connection, null,
        cacheTables, tableSchemaNocache,
        closeCode, closeCodeUnique, nocacheCondition ? closeCodeUnique : closeCode, 
        exLinksParameter,
        cancellationToken).ConfigureAwait(false);

      // Folds the counter table name into a 32-bit lock key with wrapping arithmetic. For "ab" the
      // trace is 17*31+97=624, then 624*31+98=19442.
      var recordsKey = tableCounterName.Aggregate(17, (acc, ch) => unchecked(acc * 31 + ch));
      var (lock1, lock2) = GetLock(LockMode.Session, cacheInfo, recordsKey);

      // The advisory lock comes first in the batch, so concurrent builds for the same counter
      // table are serialised until the transaction running the batch ends.
      var sql = new StringBuilder($"select pg_advisory_xact_lock({lock1}, {lock2});\n");

      var defaultSortColumns = GetSortColumns(arrDefaultSortColumns, columnChecked, closeCode, closeCodeUnique, tableSchema, tableSchemaNocache,
                                              cacheTables.OriginDataSourceType, out var defaultSortFields, out _);
      // With no usable default sort, rows are ordered by the close code, followed by the unique
      // close code if there is one. This gives row_number() a deterministic order.
      if (defaultSortColumns == null)
      {
        defaultSortColumns = $"\n          t.\"{closeCode}\"{(uniqueCode ? $", t.\"{closeCodeUnique}\"" : "")}";
      }

      if (initial)
      {
        // Optional columns are switched off by prefixing their SQL line with "--", which comments
        // them out in all three column lists at once. Checked columns are copied only when cached
        // is explicitly false. Relation and checked values are cast out of the jsonb values column
        // to their schema types. All rows start with filter 0 and get ids from the default sort
        // order.
        sql.AppendLine($@"
insert into {tableCounterName} (
      {COLUMN_ID}
    , {ToSrv("filter")}
    , ""{ToSrv(closeCode)}""
    {(uniqueCode ? "" : "--")}, ""{ToSrv(closeCodeUnique)}""  -- ccu
    {(relKeyColumn ? "" : "--")}, ""{ToSrv(columnRelKey)}""       -- relkey
    {(relUpColumn ? "" : "--")}, ""{ToSrv(columnRelUp)}""         -- relup
    {((cached.HasValue && !cached.Value && !string.IsNullOrEmpty(columnChecked) && tableSchema.Contains(columnChecked)) ? "" : "--")}, ""{columnChecked}""           -- checked
    {((cached.HasValue && !cached.Value && !string.IsNullOrEmpty(columnCheckedOrder) && tableSchema.Contains(columnCheckedOrder)) ? "" : "--")}, ""{columnCheckedOrder}"" -- checkedOrder
)
select
      row_number() over (order by {defaultSortColumns}
      ) as {COLUMN_ID}
    , 0
    , t.""{closeCode}""
    {(uniqueCode ? "" : "--")}, t.""{closeCodeUnique}""           -- ccu
    {(relKeyColumn ? "" : "--")}, t.""{columnRelKey}""                -- relkey
    {(relUpColumn ? "" : "--")}, t.""{columnRelUp}""                  -- relup
    {((cached.HasValue && !cached.Value && !string.IsNullOrEmpty(columnChecked) && tableSchema.Contains(columnChecked)) ? "" : "--")}, t.""{columnChecked}""             -- checked
    {((cached.HasValue && !cached.Value && !string.IsNullOrEmpty(columnCheckedOrder) && tableSchema.Contains(columnCheckedOrder)) ? "" : "--")}, t.""{columnCheckedOrder}""   -- checkedOrder
from (
         select d.""{closeCode}""   -- cc
                {(uniqueCode ? $", d.\"{closeCodeUnique}\"" : "")}   -- ccu
                {(relKeyColumn ? $", cast(d.values->>'{columnRelKey}' as {tableSchema[columnRelKey].ToPgAwareString(cacheTables.OriginDataSourceType)}) as \"{columnRelKey}\"" : "")}      -- relkey
                {(relUpColumn ? $", cast(d.values->>'{columnRelUp}' as { tableSchema[columnRelUp].ToPgAwareString(cacheTables.OriginDataSourceType) }) as \"{columnRelUp}\"" : "")}    -- relup
                {((cached.HasValue && !cached.Value && !string.IsNullOrEmpty(columnChecked) && tableSchema.Contains(columnChecked)) ? $", cast(d.values->>'{columnChecked}' as {tableSchema[columnChecked].ToPgAwareString(cacheTables.OriginDataSourceType)}) as \"{columnChecked}\"" : "")}    -- checked
                {((cached.HasValue && !cached.Value && !string.IsNullOrEmpty(columnCheckedOrder) && tableSchema.Contains(columnCheckedOrder)) ? $", cast(d.values->>'{columnCheckedOrder}' as {tableSchema[columnCheckedOrder].ToPgAwareString(cacheTables.OriginDataSourceType)}) as \"{columnCheckedOrder}\"" : "")}    -- checkedOrder
                /* поля для сортировки грида через row_number() */{defaultSortFields}
         
         from ({collectSql}
              ) d
     ) t;
");
        // After the initial insert, a null filter becomes an empty one. The new table then counts
        // as unfiltered, and the filter tree table is dropped.
        if (filterCondition is null) filterCondition = string.Empty;
      }

      var filterColumns = GetFilterColumns(arrFilterColumns, columnChecked, closeCode, closeCodeUnique, tableSchema, tableSchemaNocache,
                                           cacheTables.OriginDataSourceType);
      var sortColumns = GetSortColumns(arrSortColumns, columnChecked, closeCode, closeCodeUnique, tableSchema, tableSchemaNocache,
                                       cacheTables.OriginDataSourceType, out var sortFields, out var sortJoin);
      var sorted = !string.IsNullOrEmpty(sortColumns);
      // A null filter counts as filtered, so the previous filter mark still limits renumbering. An
      // empty filter counts as unfiltered.
      var filtered = filterCondition == null || filterCondition.Length > 0;

      // Any explicit filter, empty or not, discards the filtered tree table built earlier.
      if (filterCondition != null)
      {
        sql.AppendLine($"drop table if exists {tableFilterTreeName};");
      }

      if (filterCondition != null && filterCondition.Length > 0)
      {
        // Each filter run bumps the filter counter and stamps matching rows with the new value.
        // Rows that don't match keep an older value, so "filter = current counter value" selects
        // the current result without a reset pass.
        sql.Append($@"
with next_filter
as (update {tableFilterCounterName} set {ToSrv("value")} = {ToSrv("value")} + 1 returning {ToSrv("value")})
update {tableCounterName} data
set {ToSrv("filter")} = next_filter.{ToSrv("value")}
from (
        select d.""{closeCode}""
             {(uniqueCode ? "," : "--")} d.""{closeCodeUnique}""
               /* поля для фильтрации */{filterColumns}

        from ({collectSql}
             ) d
     ) t,
     next_filter
where t.""{joinColumn}"" = data.""{ToSrv(joinColumn)}"" and ({filterCondition});
");
      }

      // The initial insert is already numbered by the default sort. Renumbering is needed only on
      // later calls, after filtering or with an explicit sort.
      if (!initial || filtered || sorted)
      {
        // Without an explicit sort, the default order is used. It is non-null here because of the
        // earlier fallback.
        if (!sorted && defaultSortColumns != null)
        {
          sortColumns = defaultSortColumns;
          sortFields = defaultSortFields;
        }

        // When filtered, only rows carrying the current filter mark get new ids 1..n, and the ids
        // of other rows are left as they were. The join to the counter table is active when
        // filtering or when GetSortColumns reports sortJoin.
        sql.Append(
$@"
update {tableCounterName} data
set {COLUMN_ID} = t.{COLUMN_ID}
from (
    select t.""{joinColumn}"",
           row_number() over(order by {sortColumns}
           ) as {COLUMN_ID}
    from (
            select d.""{closeCode}""
                 {(uniqueCode ? "," : "--")} d.""{closeCodeUnique}""
                   /* поля для сортировки грида через row_number() */{sortFields}

            from ({collectSql}
                 ) d
                 {(filtered || sortJoin ? "" : "--")}join {tableCounterName} data on d.""{joinColumn}"" = data.""{ToSrv(joinColumn)}""
            {(filtered ? "" : "--")}where data.{ToSrv("filter")} = (select {ToSrv("value")} from {tableFilterCounterName}) 
         ) t
  ) t
where t.""{joinColumn}"" = data.""{ToSrv(joinColumn)}"";
");
      }

      {
        // The whole batch runs as one command, so the lock, insert, filter and renumber statements
        // run in the order they were appended.
        await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, connection, null, CommandType.Text, sql.ToString(), cancellationToken, exLinksParameter).ConfigureAwait(false);
      }

      // Null filter columns on a later call leave -1, so the previous filtered count stays in
      // effect for the caller.
      var filteredCount = -1;
      if (initial)
      {
        var obj = await GetDbAccess(arguments).ExecuteScalarAsync(
                    arguments, connection, null, CommandType.Text,
                    "select count(*) from " + tableCounterName,
                    cancellationToken).ConfigureAwait(false);

        allRowsCount = Convert.ToInt32(obj);
      }
      // или все или ни одной
      if (arrFilterColumns == null)
      {
        // Null filter columns mean no search at all. An empty array means an empty search, and all
        // rows match. Any other array means the rows carrying the current filter mark must be
        // counted again.
        if(initial) // при первоначальном построении просто выставляем все
        {
          filteredCount = allRowsCount;
        }
        // иначе не трогаем
      }
      // вообще ничего не искали
      else if (arrFilterColumns.Length == 0)
      {
        filteredCount = allRowsCount;
      }
      else
      {
        // всегда должны обновиться
        var obj = await GetDbAccess(arguments).ExecuteScalarAsync(
                    arguments, connection, null, CommandType.Text,
                    $@"select count(*) from {tableCounterName} where {ToSrv("filter")} = (select {ToSrv("value")} from {tableFilterCounterName})",
                    cancellationToken).ConfigureAwait(false);

        filteredCount = Convert.ToInt32(obj);
      }
      // outcome is null unless the table was created in this call.
      return new Tuple<TableSchema, int, int>(outcome, allRowsCount, filteredCount);
    }

    /// <summary>
    /// Creates the cache table named tableName if it doesn't exist. The table has an id column, one
    /// typed column per key column found in the first DataTable of outcome, and a jsonb values
    /// column. A global table gets a named sequence, idempotent named indexes and a global advisory
    /// lock. A local table is unlogged and uses serial.
    /// </summary>
    public async Task CreateLocalTablesAsync(RelationalOutcome outcome, string tableName, string[] keyColumns, bool isGlobalTable, CacheInfo cacheInfo, CancellationToken cancellationToken)
    {
      await using var connection = await GetDbAccess(Arguments).GetOpenConnectionAsync(Arguments, cancellationToken).ConfigureAwait(false);

      StringBuilder indexes = null;
      string columns = null;

      // Without key columns, or without result data, the table gets only the id and values columns
      // and no indexes.
      if (keyColumns != null)
      {
        if (outcome.Data != null && outcome.Data.Tables.Count > 0)
        {
          var dt = outcome.Data.Tables[0];
          var pgColumns = dt.GetColumnsDeclarationPg(true);
          indexes = new StringBuilder();

          foreach (var keyColumn in keyColumns)
          {
            // Null entries and the id column are skipped, because the id column is always declared
            // separately.
            if (keyColumn is null || keyColumn.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase)) continue;
            if (pgColumns.ContainsKey(keyColumn))
            {
              // Each declaration ends with ", " so the list can sit directly in front of "values
              // jsonb". A null list interpolates as nothing.
              columns += pgColumns[keyColumn] + ", ";
              // Global index names are built from the table name, with dots replaced by
              // underscores, plus the key column, so "if not exists" can recognise them on a
              // repeated call.
              indexes.AppendLine(isGlobalTable 
                ? $@"create index if not exists idx_{tableName.Replace('.', '_')}_{keyColumn} on {tableName} (""{keyColumn}"");"
                : $@"create index on {tableName} (""{keyColumn}"");");
            }
          }
        }
      }

      var sql = new StringBuilder();

      // The global lock is taken only when cacheInfo is given, and it is always taken with key 0.
      if (isGlobalTable && cacheInfo != null)
      {
        var (lock1, lock2) = GetLock(LockMode.Global, cacheInfo, 0);
        sql.AppendLine(@$"
select pg_advisory_xact_lock({lock1}, {lock2});
                ");
      }
      if (isGlobalTable)
      {
        // The sequence name is the table name plus the id column name, suffixed with the hex form
        // of Utils.GetULink31().
        var id_seq = $"{tableName}{COLUMN_ID}_{Utils.GetULink31():x}";
        // Making the id column own the sequence means the sequence is dropped together with the
        // table.
        sql.AppendLine($@"
create sequence if not exists {id_seq};
                    
create table if not exists {tableName} (
  {COLUMN_ID} bigint primary key default nextval('{id_seq}'::regclass), {columns}values jsonb);

alter sequence {id_seq} owned by {tableName}.{COLUMN_ID};
");
      }
      else
      {
        // Local tables are unlogged: they skip the write-ahead log and are emptied after a crash.
        sql.AppendLine($@"
create unlogged table if not exists {tableName} (
  {COLUMN_ID} serial primary key, {columns}values jsonb);
");
      }

      if (indexes != null)
      {
        sql.AppendLine(indexes.ToString());
      }

      // Every cache table gets a matching description table. Its name comes from CacheTables, and
      // the last argument is true only for local tables.
      var descTableName = CacheTables.GetDescriptionTableName(tableName);
      sql.AppendLine(GetCreatingDescTable(descTableName, false, !isGlobalTable));

      {
        // Index and description-table statements go in the same single batch as the table
        // creation, after it.
        await GetDbAccess(Arguments).ExecuteNonQueryAsync(Arguments, connection, null, CommandType.Text, sql.ToString(), cancellationToken).ConfigureAwait(false);
      }
    }
  }

}
