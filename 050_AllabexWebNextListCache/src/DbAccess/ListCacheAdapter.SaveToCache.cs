/*
 * Builds PostgreSQL command text for the list cache and runs it through the adapter's database
 * access. Source columns are packed into a jsonb "values" column, either inserted or merged with
 * the || operator. Description tables list cache columns under smallserial ids, and GetColumnsIds
 * turns those ids into a jsonb set. CreateEmptyRecordsTableAsync creates the unlogged staging
 * table that SaveToCacheAsync later reads. SaveToCacheAsync folds that table and the links_new
 * table into the global cache and links tables, one transaction per window of 10000 __id values.
 */
using Allabex.Core.Data;
using Allabex.Core.Data.Pg;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.Logging;
using Allabex.Core.Performance;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.ListCache.DbAccess
{
    /// <summary>
    /// Ожидается, что в таблицах объектов кеша есть вычислимая колонка __id, по которой выбираем записи как дельту.
    /// Имя колонки задается константой <see cref="COLUMN_ID"/>.
    /// Это позволяет обойтись без хранения дельт записей и быстро выбирать состояние объектов в момент последнего обновления.
    /// </summary>
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        /// <summary>
        /// Copies rows of sourceTableName into destTableName, keeping the key columns as real
        /// columns and packing all other source columns into jsonb "values". Table index 0 is a
        /// plain insert. Any other index updates dest rows found by mergingColumn, and may insert
        /// missing rows. The returned tuple always carries tableIndex and changes unchanged.
        /// </summary>
        private async Task<Tuple<int, int>> CopyToJsonTableAsync(CommandArguments arguments, DataSourceTypes dataSourceType, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction tr, string sourceTableName, string destTableName, TableSchema destTableSchema, int tableIndex, string[] keyColumns, string mergingColumn, string[] sourceColumns, bool addMissingRecords, int changes, CancellationToken cancellationToken)
        {
            using (new DebugPerformanceCounter($"@!@!@!@!@  {nameof(ListCacheAdapter)}. CopyToJsonTable ({sourceTableName} -> {destTableName})"))
            {
                var dbAccess = GetDbAccess(arguments);
                // keyColumns is used unguarded below, in the filters and in the mergingColumn
                // test.
                if (keyColumns == null)
                {
                    throw new ArgumentNullException(nameof(keyColumns));
                }

                // Each kept key yields a quoted name plus a trailing ", ", and the accumulator
                // starts as null. For keys ["id","code"], where "id" is also in sourceColumns but
                // "code" is not, keyFields becomes "\"id\", ". With no kept keys it stays null, so
                // "({keyFields}values)" interpolates to "(values)".
                string keyFields = keyColumns.Where(c => c != null && !c.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) && sourceColumns.Contains(c, StringComparer.OrdinalIgnoreCase)).Aggregate((string)null, (current, c) => current + "\"" + c + "\", ");
                string sKeyFields = keyColumns.Where(c => c != null && !c.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) && sourceColumns.Contains(c, StringComparer.OrdinalIgnoreCase)).Aggregate((string)null, (current, c) => current + "src.\"" + c + "\", ");

                // A Java-style string hash turns the table name into an int seed for the advisory
                // lock keys. For a name "ab" it is (17*31+97)*31+98 = 19426. Overflow wraps
                // because of unchecked.
                int h = destTableName.Aggregate(17, (acc, ch) => unchecked(acc * 31 + ch));
                var (lockKey1, lockKey2) = GetLock(LockMode.Session, null, h);

                if (tableIndex == 0) //Базовая таблица
                {
                    // Non-key, non-__id source columns become select expressions. A column whose
                    // dest schema entry has a non-null default is wrapped in coalesce with that
                    // default and aliased back to its own name, so a null in the source becomes
                    // the default inside the JSON. TrimEnd removes the last ", ", and the result
                    // is null when no columns qualify.
                    string columns = sourceColumns.Where(column => !keyColumns.Contains(column, StringComparer.OrdinalIgnoreCase) && (!COLUMN_ID.Equals(column, StringComparison.OrdinalIgnoreCase)))
                        .Aggregate((string)null, (current, column) => current + (destTableSchema[column] == null || destTableSchema[column].DefaultValue.IsNullOrDBNull()
                            ? "src.\"" + column + "\""
                            : $"coalesce(src.\"{column}\", {(destTableSchema[column].DefaultValue as string)?.ToDBAwareString() ?? destTableSchema[column].DefaultValue}) as \"{column}\"") + ", ")?.TrimEnd(' ', ',');

                    var sb = new StringBuilder();
                    // pg_advisory_xact_lock is held until the surrounding transaction ends.
                    // Concurrent copies into tables whose names give the same keys therefore run
                    // one after another. row_to_json over the lateral subselect names each JSON
                    // property after its column or alias.
                    sb.Append($@"
select pg_advisory_xact_lock({lockKey1}, {lockKey2});

insert into {destTableName} ({keyFields}values)
  select {sKeyFields}
         row_to_json(src_cols)::jsonb
  from {sourceTableName} src
    cross join lateral (select {columns}) src_cols;
");
                    await dbAccess.ExecuteNonQueryAsync(arguments, cn, tr, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);
                }
                else //Остальные таблицы
                {
                    string columns = sourceColumns.Where(column => !keyColumns.Contains(column, StringComparer.OrdinalIgnoreCase) && (!COLUMN_ID.Equals(column, StringComparison.OrdinalIgnoreCase)))
                        .Aggregate((string)null, (current, column) => current + (destTableSchema[column] == null || destTableSchema[column].DefaultValue.IsNullOrDBNull()
                            ? "src.\"" + column + "\""
                            : $"coalesce(src.\"{column}\", {(destTableSchema[column].DefaultValue as string)?.ToDBAwareString() ?? destTableSchema[column].DefaultValue}) as \"{column}\"") + ", ")?.TrimEnd(' ', ',');
                    // With nothing left to merge there is nothing to update, so no SQL is sent.
                    if (columns == null)
                    {
                        return new Tuple<int, int>(tableIndex, changes);
                    }

                    string mergingCondition = $"src.\"{mergingColumn}\"=dest.\"{mergingColumn}\"";
                    string mergingCondition2 = $"src.__mergingColumn=dest.\"{mergingColumn}\"";

                    // When the merging column is not a key column, dest has no real column of that
                    // name. The value is then read from the jsonb as text and cast to the schema's
                    // PostgreSQL type, e.g. cast(dest.values->>'x' as <type>).
                    if (!keyColumns.Contains(mergingColumn, StringComparer.OrdinalIgnoreCase))
                    {
                        string dst = $"cast(dest.values->>'{mergingColumn}' as {destTableSchema[mergingColumn].ToPgAwareString(dataSourceType)})";
                        mergingCondition = $"src.\"{mergingColumn}\"=" + dst;
                        mergingCondition2 = $"src.__mergingColumn=" + dst;
                    }

                    var sb = new StringBuilder();
                    sb.Append($@"
select pg_advisory_xact_lock({lockKey1}, {lockKey2});

update {destTableName} dest
  set values = coalesce(dest.values, '{{}}')||coalesce(src.values, '{{}}')
  from (select __mergingColumn as ""{mergingColumn}"",
               row_to_json(src_cols)::jsonb as values
          from (select ""{mergingColumn}"" as __mergingColumn,
                       {columns}
                  from {sourceTableName} src
               ) src
            cross join lateral (select {columns}) src_cols
        ) src
  where {mergingCondition}
        and not (dest.values @> src.values);

{(addMissingRecords ? null : "/*")}
insert into {destTableName} ({keyFields}values)
  select {sKeyFields}src.values
  from (select {keyFields}__mergingColumn,
               row_to_json(src_cols)::jsonb as values
          from (select {keyFields}""{mergingColumn}"" as __mergingColumn,
                       {columns}
                  from {sourceTableName} src
               ) src
            cross join lateral (select {columns}) src_cols
       ) src
  where not exists (select * from {destTableName} dest where {mergingCondition2});

{(addMissingRecords ? null : "*/")}
");
                    await dbAccess.ExecuteNonQueryAsync(arguments, cn, tr, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);
                }
            }

            return new Tuple<int, int>(tableIndex, changes);
        }

        /// <summary>
        /// Builds the DDL of a description table. temporary takes precedence over unlogged, and
        /// with neither set the table is a regular one. __id is a smallserial primary key, so each
        /// described column gets a small integer id. Column names are lowercased, which lets
        /// unquoted identifiers such as ColumnName in GetColumnsIds resolve to them. "if not
        /// exists" makes repeated calls harmless.
        /// </summary>
        private static string GetCreatingDescTable(string dscTableName, bool temporary, bool unlogged)
        {
            var sb = new StringBuilder()
                .AppendLine($"create {(temporary ? "temp " : (unlogged ? "unlogged " : ""))}table if not exists {dscTableName} (")
                .Append("  __id smallserial primary key");
            foreach (DataColumn column in ColumnSchema.GetDataColumns())
            {
                sb.Append($", \"{column.ColumnName.ToLower()}\" {PgRelationalOutcomeMixin.GetColumnPgType(column.ColumnName, column.DataType, null, true)}");
            }

            sb.AppendLine(");");
            return sb.ToString();
        }

        /// <summary>
        /// Runs the DDL on the given connection and transaction. It returns the derived name so
        /// callers can refer to the table without deriving it again.
        /// </summary>
        private async Task<string> CreateDescTableAsync(CommandArguments arguments, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction tr, string tableName, bool temporary, bool unlogged, CancellationToken cancellationToken)
        {
            string dscTableName = CacheTables.GetDescriptionTableName(tableName);
            string sCreateTable = GetCreatingDescTable(dscTableName, temporary, unlogged);
            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, tr, CommandType.Text, sCreateTable, cancellationToken).ConfigureAwait(false);
            return dscTableName;
        }

        /// <summary>
        /// Creates the records_new staging table with the global cache table's column declarations,
        /// without the id column and with the merging column. It then returns an outcome copied
        /// from the sample, holding one empty DataTable shaped like the global description table.
        /// Everything runs on a fresh connection without a transaction.
        /// </summary>
        public async Task<DocumentListOutcome> CreateEmptyRecordsTableAsync(CommandArguments arguments, CacheTables cacheTables, DocumentListAdjuster dataAdjuster, DocumentListOutcome sampleDocumentListOutcome, CancellationToken cancellationToken)
        {
            await using var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            string g_cache = cacheTables.GlobalCacheTableName;
            string g_dsc = CacheTables.GetDescriptionTableName(g_cache);
            string records_new = cacheTables.RecordsNewTableName;
            string links = cacheTables.LinksTableName;
            var cacheTableSchema = await GetTableSchemaAsync(arguments, cn, null, g_cache, cancellationToken).ConfigureAwait(false);
            string closeCode = dataAdjuster.CloseCode;
            string closeCodeUnique = dataAdjuster.CloseCodeUnique;
            // The index on the unique close code is created only when the links table actually has
            // that column. Otherwise the SQL line is prefixed with "--" and becomes a comment.
            bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique) && await ColumnExistsAsync(arguments, cn, null, links, closeCodeUnique, cancellationToken).ConfigureAwait(false);

            var sb = new StringBuilder();
            sb.AppendLine(
                $@"
create unlogged table if not exists {records_new}
    ({string.Join(", ", cacheTableSchema.GetColumnsDeclarationPg(cacheTables.OriginDataSourceType, declaredIdColumn: false, declaredMergingColumn: true).Values.ToArray())});

create index on {records_new} (""{closeCode}"");
{(hasCCUnique ? "" : "--")}create index on {records_new} (""{closeCodeUnique}"");
");
            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);

            // Unlike the call above, this passes the description table name in the fourth argument
            // and null in the fifth.
            var tableSchema = await GetTableSchemaAsync(arguments, cn, g_dsc, null, cancellationToken).ConfigureAwait(false);
            var outcome = new DocumentListOutcome(sampleDocumentListOutcome)
            {
                Data = new DataSet(),
                DataSchema = new TableSchemaCollection
                {
                    tableSchema
                }
            };
            outcome.Data.Tables.Add(tableSchema.CreateDataTableBySchema());

            return outcome;
        }

        /// <summary>
        /// Returns true when links_new holds at least one row. Both connection and transaction are
        /// passed as null.
        /// </summary>
        public async Task<bool> CheckFlushToCacheAsync(CommandArguments arguments, CacheTables cacheTables, CancellationToken cancellationToken)
        {
            string links_new = cacheTables.LinksNewTableName;

            object o = await GetDbAccess(arguments).ExecuteScalarAsync(
                arguments, null, null, CommandType.Text, "select count(*) from " + links_new + ";", cancellationToken).ConfigureAwait(false);
            int links_new_changes = Convert.ToInt32(o);
            return links_new_changes > 0;
        }

        /// <summary>
        /// Merges staged data into the global tables in windows of 10000 links_new ids, each
        /// committed on its own. With links_new_max_id = 25000 the windows are 1-10000, 10001-20000
        /// and 20001-30000. If a window fails, only that window is rolled back, and earlier windows
        /// stay committed.
        /// </summary>
        private async Task SaveToCacheAsync(CommandArguments arguments, System.Data.Common.DbConnection cn, string columns_ids, int links_new_max_id, string g_cache, string g_links, string links_new, string records_new, string linksMergingColumn, string mergingColumn, List<string> linksTableColumns, List<string> cacheTableColumns, CancellationToken cancellationToken)
        {
            var sb = new StringBuilder();
            var dbAccess = GetDbAccess(arguments);
            var pColumnsIds = dbAccess.CreateParameter("columns", ParameterDirection.Input, columns_ids, default(DbSpecificType));
            // nullif turns an empty columns_ids string into SQL null. The coalesce calls below
            // then treat it as an empty jsonb object.
            string phColumns = "nullif(" + dbAccess.GetParameterPlaceholder(pColumnsIds.ParameterName) + ", '')::jsonb";
            for (int first_id = 1; first_id <= links_new_max_id; first_id += 10000)
            {
                int last_id = first_id + 10000 - 1;
                var pFirstId = dbAccess.CreateParameter("first_id", first_id);
                string phFirstId = dbAccess.GetParameterPlaceholder(pFirstId.ParameterName);
                var pLastId = dbAccess.CreateParameter("last_id", last_id);
                string phLastId = dbAccess.GetParameterPlaceholder(pLastId.ParameterName);

                // The command parameters are created outside the transaction. pColumnsIds is
                // reused by every window, while the window bounds are rebuilt each time.
                var tr = await dbAccess.BeginTransactionAsync(arguments, cn, cancellationToken).ConfigureAwait(false);
                try
                {
                    sb.Clear();
                    // The order of the statements matters. The cache update compares g_links and
                    // links_new stamps before the links update copies the new stamp into g_links.
                    // A newer stamp replaces the cache values and the column set wholesale, and
                    // otherwise they are merged. Rows already containing the new data are skipped.
                    // New links are then inserted, followed by cache records whose merging value
                    // is absent but whose link lies in this window.
                    sb.AppendLine($@"
update {g_cache} g_cache
set
  values = case when g_links.{COLUMN_STAMP} < links_new.{COLUMN_STAMP}
                then records_new.values
                else coalesce(g_cache.values, '{{}}')||coalesce(records_new.values, '{{}}')
           end
from {g_links} g_links
  join (
    select * from {links_new} where {COLUMN_ID} between {phFirstId} and {phLastId}
  ) links_new on links_new.""{linksMergingColumn}""=g_links.""{linksMergingColumn}""
  join {records_new} records_new on records_new.""{linksMergingColumn}""=links_new.""{linksMergingColumn}""
where
  records_new.""{mergingColumn}""=g_cache.""{mergingColumn}""
  and 
  (
    not(g_cache.values @> records_new.values)
    or g_links.{COLUMN_STAMP} < links_new.{COLUMN_STAMP}
  );

update {g_links} g_links
  set
    columns = case when g_links.{COLUMN_STAMP} < links_new.{COLUMN_STAMP}
                   then {phColumns}
                   else coalesce(g_links.columns, '{{}}')||coalesce({phColumns}, '{{}}')
              end,
    {COLUMN_STAMP} = links_new.{COLUMN_STAMP}
  from (
    select * from {links_new} where {COLUMN_ID} between {phFirstId} and {phLastId}
  ) links_new
  where links_new.""{linksMergingColumn}""=g_links.""{linksMergingColumn}""
    and (g_links.{COLUMN_STAMP} < links_new.{COLUMN_STAMP} or not(g_links.columns @> {phColumns}));

insert into {g_links} ({string.Join(", ", linksTableColumns)}, columns)
  select {string.Join(", ", linksTableColumns.Select(c => "links_new." + c))}, {phColumns}
  from (
    select * from {links_new} where {COLUMN_ID} between {phFirstId} and {phLastId}
  ) links_new
  where not exists (select * from {g_links} g_links where links_new.""{linksMergingColumn}""=g_links.""{linksMergingColumn}"");

insert into {g_cache} ({string.Join(", ", cacheTableColumns)})
  select {string.Join(", ", cacheTableColumns.Select(c => "records_new." + c))} 
  from {records_new} records_new
  where not exists (select * from {g_cache} g_cache where g_cache.""{mergingColumn}""=records_new.""{mergingColumn}"") and
        exists (select * from {links_new} links_new where {COLUMN_ID} between {phFirstId} and {phLastId} and links_new.""{linksMergingColumn}""=records_new.""{linksMergingColumn}"");
");
                    await dbAccess.ExecuteNonQueryAsync(arguments, cn, tr, CommandType.Text, sb.ToString(), cancellationToken, pColumnsIds, pFirstId, pLastId).ConfigureAwait(false);
                    await dbAccess.CommitTransactionAsync(arguments, tr, cancellationToken).ConfigureAwait(false);
                }
                catch
                {
                    await dbAccess.RollbackTransactionAsync(arguments, tr, cancellationToken).ConfigureAwait(false);
                    throw;
                }
                finally
                {
                    // The transaction is disposed after commit and after rollback alike.
                    await tr.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Returns SQL text that begins after a select keyword and ends with ";". It yields a jsonb
        /// object whose keys are the g_dsc __id values of columns present in both description
        /// tables, each mapped to an empty string. SaveToCacheAsync tests these objects with @&gt;
        /// and merges them with ||.
        /// </summary>
        private static string GetColumnsIds(Allabex.DbClient.Interfaces.IDataAdjuster dataAdjuster, string g_dsc, string dsc)
        {
            string keyColumnsCondition = null;
            // Empty or null key names are skipped, and single quotes are doubled. For KeyColumns
            // ["id", null, "o'k"] the filter reads: where g_dsc.ColumnName <> 'id' and
            // g_dsc.ColumnName <> 'o''k'. When no names remain, no where clause is added.
            if (dataAdjuster.KeyColumns != null)
            {
                foreach (var keyColumn in dataAdjuster.KeyColumns)
                {
                    if (string.IsNullOrEmpty(keyColumn))
                    {
                        continue;
                    }

                    if (keyColumnsCondition != null)
                        keyColumnsCondition += " and ";
                    keyColumnsCondition += $"g_dsc.{nameof(ColumnSchema.ColumnName)} <> '{keyColumn.Replace("'", "''")}'";
                }

                if (keyColumnsCondition != null)
                    keyColumnsCondition = $"        where {keyColumnsCondition}";
            }

            return $@"jsonb_object_agg(g_dsc.{COLUMN_ID},'')
        from {g_dsc} g_dsc
        join {dsc} dsc on g_dsc.{nameof(ColumnSchema.ColumnName)}=dsc.{nameof(ColumnSchema.ColumnName)}
        {keyColumnsCondition};";
        }
    }
}
