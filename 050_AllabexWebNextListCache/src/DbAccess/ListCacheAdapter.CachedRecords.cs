using Allabex.Core.Data;
using Allabex.Core.Data.Pg;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.Performance;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.WebNext.ListCache.Models;
using Newtonsoft.Json;
using System;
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
        /// <summary>
        /// Копирует кэшированные записи
        /// </summary>
        /// <param name="arguments"></param>
        /// <param name="cacheTables"></param>
        /// <param name="keyColumns"></param>
        /// <param name="dataAdjuster"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<bool> CopyCachedRecordsAsync(
          CommandArguments arguments,
          CacheTables cacheTables,
          string[] keyColumns,
          DocumentListAdjuster dataAdjuster,
          CancellationToken cancellationToken)
        {
            // Disposed when the method returns, so it spans the column checks, the schema read and
            // the single batch execution below.
            using var counter = new DebugPerformanceCounter(false, true, "#######  ListCacheAdapter. CopyCachedRecordsAsync");

            // One connection serves the column checks, the schema read and the batch; await using
            // closes it on every exit path, including an exception.
            await using var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            var g_cache = cacheTables.GlobalCacheTableName;
            var g_links = cacheTables.GlobalLinksTableName;
            var records_cache = cacheTables.RecordsCacheTableName;
            var links_cache = cacheTables.LinksCacheTableName;
            var links = cacheTables.LinksTableName;
            var links_new = cacheTables.LinksNewTableName;
            var closeCode = dataAdjuster.CloseCode;
            var closeCodeUnique = dataAdjuster.CloseCodeUnique;
            // The unique close code is used only when it is configured and the links table really
            // has that column; otherwise rows are matched on the plain close code. Example:
            // closeCodeUnique set but absent from links gives mergingColumn = closeCode.
            var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique) && await ColumnExistsAsync(arguments, cn, null, links, closeCodeUnique, cancellationToken).ConfigureAwait(false);
            var mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;

            // All statements are collected into one text so they run as a single
            // ExecuteNonQueryAsync call.
            var sb = new StringBuilder();
            // With DataInSession the whole cached record rows are copied into the session table;
            // otherwise only the key columns of the global links table are copied, and values are
            // read from the global cache later.
            if (m_settings.DataInSession)
            {
                // The global cache schema drives both the column declarations of the new table and
                // the list of copied columns.
                var cacheTableSchema = await GetTableSchemaAsync(arguments, cn, null, g_cache, cancellationToken).ConfigureAwait(false);
                // The id column is left out of the insert list, so the global cache id is not
                // copied; names are lowercased and double-quoted, so each refers to the column
                // exactly as lowercased.
                var cacheTableColumns = cacheTableSchema.Columns.Keys.Where(col => !col.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase)).Select(col => "\"" + col.ToLower() + "\"").ToList();

                // A row is copied when its merge key appears in the links table and not in the
                // new-links table; the primary key and indexes are added after the insert. The
                // closeCodeUnique index line starts with -- when that column is not used, so
                // PostgreSQL skips it.
                sb.AppendLine($@"
create unlogged table if not exists {records_cache}
    ({string.Join(", ", PgRelationalOutcomeMixin.GetColumnsDeclarationPg(cacheTableSchema, cacheTables.OriginDataSourceType, false, false).Values.ToArray())});

insert into {records_cache} ({string.Join(", ", cacheTableColumns)})
  select {string.Join(", ", cacheTableColumns.Select(c => "g_cache." + c))}
  from {g_cache} g_cache
  where
    exists (
      select * from {links} links
        where g_cache.""{mergingColumn}""=links.""{mergingColumn}""
    )
    and not exists (
      select * from {links_new} links_new
        where g_cache.""{mergingColumn}""=links_new.""{mergingColumn}""
    );

alter table {records_cache} add primary key ({COLUMN_ID});
create index on {records_cache} (""{closeCode}"");
{(hasCCUnique ? "" : "--")}create index on {records_cache} (""{closeCodeUnique}"");
");
            }
            else
            {
                // Without DataInSession the layout comes from the global links table instead.
                var cacheTableSchema = await GetTableSchemaAsync(arguments, cn, null, g_links, cancellationToken).ConfigureAwait(false);
                // The unique close code must exist in both the links table and the global links
                // table; otherwise matching falls back to closeCode.
                hasCCUnique = hasCCUnique && await ColumnExistsAsync(arguments, cn, null, g_links, closeCodeUnique, cancellationToken).ConfigureAwait(false);
                mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;
                // Copied columns are the non-null key columns other than id, lowercased;
                // closeCodeUnique is dropped when not in use so no absent column is selected.
                // Example: keys id, cc, ccu with hasCCUnique false give only cc.
                var keyColumns2 = keyColumns.Where(col => col != null && !col.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) && (hasCCUnique || !col.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase))).Select(col => col.ToLower()).ToList();
                var sKeyColumns = keyColumns2.Select(col => "\"" + col + "\"").ToList();

                // Declares only those key columns from the global links schema, then copies the
                // links rows by the same exists / not exists rule as the record branch; no primary
                // key is added here.
                sb.AppendLine($@"
create unlogged table if not exists {links_cache}
    (
      {string.Join(", ", PgRelationalOutcomeMixin.GetColumnsDeclarationPg(cacheTableSchema, cacheTables.OriginDataSourceType, false, false).Where(p => keyColumns2.Contains(p.Key, StringComparer.OrdinalIgnoreCase)).Select(p => p.Value).ToArray())}
    );

insert into {links_cache} ({string.Join(", ", sKeyColumns)})
  select {string.Join(", ", sKeyColumns.Select(c => "g_links." + c))}
  from {g_links} g_links
  where
    exists (
      select * from {links} links
        where g_links.""{mergingColumn}""=links.""{mergingColumn}""
    )
    and not exists (
      select * from {links_new} links_new
        where g_links.""{mergingColumn}""=links_new.""{mergingColumn}""
    );

create index on {links_cache} (""{closeCode}"");
{(hasCCUnique ? "" : "--")}create index on {links_cache} (""{closeCodeUnique}"");
");
            }

            // The whole batch runs on the open connection with no transaction passed.
            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);

            // There is no false path; the result is true once the batch has run.
            return true;
        }

        /// <summary>
        /// Chooses the SQL that unions cached and new records for the session layout or the global
        /// layout. The no-cache table name is passed only when its schema is given, and a null name
        /// comments out the left join in the generated text.
        /// </summary>
        private async Task<string> GetCacheTablesUnionAsync(
            IDbSessionContext arguments,
            DbConnection cn,
            DbTransaction tr,
            CacheTables cacheTables,
            TableSchema tableSchemaNocache,
            string closeCode,
            string closeCodeUnique,
            string nocacheMergingColumn,
            IDataParameter pExLinks,
            CancellationToken cancellationToken)
        {
            var nocache = tableSchemaNocache != null ? cacheTables.NocacheTableName : null;
            var records_cache = cacheTables.RecordsCacheTableName;
            var links_cache = cacheTables.LinksCacheTableName;
            var records_new = cacheTables.RecordsNewTableName;
            var g_cache = cacheTables.GlobalCacheTableName;
            var g_links = cacheTables.GlobalLinksTableName;
            if (m_settings.DataInSession)
            {
                // Built synchronously, since the session layout needs no database lookups.
                return GetCacheTablesUnion(arguments, records_cache, records_new, nocache, closeCode, closeCodeUnique, nocacheMergingColumn, pExLinks);
            }
            else
            {
                // The global layout must check the global links table for the unique close code,
                // hence the async call with cn and tr.
                return await GetCacheTablesUnionAsync(arguments, cn, tr, records_new, g_cache, g_links, links_cache, nocache, closeCode, closeCodeUnique, nocacheMergingColumn, pExLinks, cancellationToken).ConfigureAwait(false);
            }

        }

        private string GetCacheTablesUnion(
            IDbSessionContext arguments,
            string records_cache,
            string records_new,
            string nocache,
            string closeCode,
            string closeCodeUnique,
            string nocacheMergingColumn,
            IDataParameter pExLinks)
        {
            // Here the unique close code counts as present whenever it is configured; no column
            // check is made.
            var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
            // The placeholder stands for an array of close codes to exclude; each branch keeps a
            // row only if its close code differs from all of them. An empty array drops nothing,
            // since <> all over no elements is true; with no parameter the where lines are
            // commented out.
            var phExLinks = pExLinks != null ? GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName) : null;
            // With a no-cache table, values become coalesce(cached, '{}') || coalesce(nocache,
            // '{}'), so a row missing on either side still yields the other side's values instead
            // of null.
            return $@"
                select cached.""{closeCode}"",      -- cc
                       {(hasCCUnique ? "" : "--")}cached.""{closeCodeUnique}"",     -- ccu
                       {(nocache == null ? "cached.values as values" : "coalesce(cached.values, '{}')||coalesce(records_nocache.values, '{}') as values")}
                from (
                        /* **cache** */
                        {(records_cache == null ? "/*" : "")}
                        select records_cache.""{closeCode}"",
                               {(hasCCUnique ? "" : "--")} records_cache.""{closeCodeUnique}"",
                               records_cache.values
                        from {records_cache} records_cache
                        {(phExLinks != null ? "" : "--")}where records_cache.""{closeCode}"" <> all ({phExLinks})

                        union all
                        {(records_cache == null ? "*/" : "")}
                        /**cache_miss_records**/
                        select records_new.""{closeCode}"",
                               {(hasCCUnique ? "" : "--")} records_new.""{closeCodeUnique}"",
                               records_new.values
                        from {records_new} records_new
                        {(phExLinks != null ? "" : "--")}where records_new.""{closeCode}"" <> all ({phExLinks})
                     ) cached
                {(nocache == null ? "--" : "")}left join {nocache} records_nocache on records_nocache.""{nocacheMergingColumn}""=cached.""{nocacheMergingColumn}""";
        }

        /// <summary>
        /// Global-layout variant: the cached branch reads values straight from the global cache,
        /// limited to rows whose link key is present in the session links copy, then unions the new
        /// records.
        /// </summary>
        private async Task<string> GetCacheTablesUnionAsync(
            IDbSessionContext arguments,
            DbConnection cn,
            DbTransaction tr,
            string records_new,
            string g_cache,
            string g_links,
            string links_cache,
            string nocache,
            string closeCode,
            string closeCodeUnique,
            string nocacheMergingColumn,
            IDataParameter pExLinks,
            CancellationToken cancellationToken) 
        {
            // hasCCUnique decides which columns are selected from g_cache and records_new; only
            // link matching depends on the column check below.
            var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
            var mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;
            // The links-side merge key falls back to closeCode when the global links table lacks
            // the unique column, matching the column set CopyCachedRecordsAsync put into
            // links_cache.
            var hasCCUniqueLinks = !string.IsNullOrEmpty(closeCodeUnique) && await ColumnExistsAsync(arguments, cn, tr, g_links, closeCodeUnique, cancellationToken).ConfigureAwait(false);
            var mergingColumnLinks = hasCCUniqueLinks ? closeCodeUnique : closeCode;
            var phExLinks = pExLinks != null ? GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName) : null;
            // The exclusion is appended with and in the cache branch, which already has a where
            // clause, but with where in the new-records branch.
            return $@"
                select cached.""{closeCode}"",      -- cc
                       {(hasCCUnique ? "" : "--")}cached.""{closeCodeUnique}"",     -- ccu
                       {(nocache == null ? "cached.values as values" : "coalesce(cached.values, '{}')||coalesce(records_nocache.values, '{}') as values")}
                from (
                        /* **cache** */
                        {(links_cache == null ? "/*" : "")}
                        select g_cache.""{closeCode}"",
                               {(hasCCUnique ? "" : "--")} g_cache.""{closeCodeUnique}"",
                               g_cache.values
                        from {g_cache} g_cache
                        where
                            exists (
                                select * from {links_cache} links_cache
                                    where g_cache.""{mergingColumnLinks}""=links_cache.""{mergingColumnLinks}""
                            )
                        {(phExLinks != null ? "" : "--")}and g_cache.""{closeCode}"" <> all ({phExLinks})

                        union all
                        {(links_cache == null ? "*/" : "")}
                        /**cache_miss_records**/
                        select records_new.""{closeCode}"",
                               {(hasCCUnique ? "" : "--")} records_new.""{closeCodeUnique}"",
                               records_new.values
                        from {records_new} records_new
                        {(phExLinks != null ? "" : "--")}where records_new.""{closeCode}"" <> all ({phExLinks})
                     ) cached
                {(nocache == null ? "--" : "")}left join {nocache} records_nocache on records_nocache.""{nocacheMergingColumn}""=cached.""{nocacheMergingColumn}""";
        }

        /// <summary>
        /// Same choice as GetCacheTablesUnionAsync, for the variant that joins the data relation
        /// and carries its id and checked columns into each row.
        /// </summary>
        private async Task<string> GetCacheTablesUnionForDataAsync(
            CommandArguments arguments,
            DbConnection cn,
            CacheTables cacheTables,
            TableSchema tableSchemaNocache,
            string closeCode,
            string closeCodeUnique,
            string nocacheMergingColumn,
            string columnChecked,
            string columnCheckedOrder,
            CancellationToken cancellationToken)
        {
            var nocache = tableSchemaNocache != null ? cacheTables.NocacheTableName : null;
            var records_cache = cacheTables.RecordsCacheTableName;
            var links_cache = cacheTables.LinksCacheTableName;
            var records_new = cacheTables.RecordsNewTableName;
            var g_cache = cacheTables.GlobalCacheTableName;
            var g_links = cacheTables.GlobalLinksTableName;
            if (m_settings.DataInSession)
            {
                return GetCacheTablesUnionForData(records_cache, records_new, nocache, closeCode, closeCodeUnique, nocacheMergingColumn, columnChecked, columnCheckedOrder);            
            }
            else
            {
                return await GetCacheTablesUnionForDataAsync(arguments, cn, g_cache, g_links, links_cache, records_new, nocache, closeCode, closeCodeUnique, nocacheMergingColumn, columnChecked, columnCheckedOrder, cancellationToken).ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Joins each records_cache and records_new row to a relation named data on the merge key,
        /// which the enclosing statement must make visible; every output row gets data's id and,
        /// when named, the checked and checked-order columns. No exclusion parameter is applied;
        /// rows are limited by what data holds.
        /// </summary>
        private string GetCacheTablesUnionForData(
            string records_cache,
            string records_new,
            string nocache,
            string closeCode,
            string closeCodeUnique,
            string nocacheMergingColumn,
            string columnChecked,
            string columnCheckedOrder)
        {
            // The merge key is closeCodeUnique when configured, else closeCode, and the join to
            // data uses it in both branches.
            var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
            var mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;
            // Inner selects put the comma at the start of each optional line, so commenting one
            // out with -- keeps the list valid; the outer list uses trailing commas for the same
            // purpose.
            return $@"
                select cached.{COLUMN_ID},
                       cached.""{closeCode}"",      -- cc
                       {(hasCCUnique ? "" : "--")}cached.""{closeCodeUnique}"",     -- ccu
                       {(string.IsNullOrEmpty(columnChecked) ? "--" : "")}cached.""{columnChecked}"",
                       {(string.IsNullOrEmpty(columnCheckedOrder) ? "--" : "")}cached.""{columnCheckedOrder}"",
                       {(nocache == null ? "cached.values as values" : "coalesce(cached.values, '{}')||coalesce(records_nocache.values, '{}') as values")}
                from (
                        /* **cache** */
                        {(records_cache == null ? "/*" : "")}
                        select
                              data.{COLUMN_ID}
                             {(string.IsNullOrEmpty(columnChecked) ? "--" : ", ")}data.""{columnChecked}""
                             {(string.IsNullOrEmpty(columnCheckedOrder) ? "--" : ", ")}data.""{columnCheckedOrder}""
                             , records_cache.""{closeCode}""
                             {(hasCCUnique ? "," : "--")} records_cache.""{closeCodeUnique}""
                             , records_cache.values
                        from {records_cache} records_cache
                        join data on records_cache.""{mergingColumn}""=data.""{mergingColumn}""

                        union all
                        {(records_cache == null ? "*/" : "")}
                        /**cache_miss_records**/
                        select
                              data.{COLUMN_ID}
                            {(string.IsNullOrEmpty(columnChecked) ? "--" : ", ")}data.""{columnChecked}""
                            {(string.IsNullOrEmpty(columnCheckedOrder) ? "--" : ", ")}data.""{columnCheckedOrder}""
                            , records_new.""{closeCode}""
                            {(hasCCUnique ? "," : "--")} records_new.""{closeCodeUnique}""
                            , records_new.values
                        from {records_new} records_new
                        join data on records_new.""{mergingColumn}""=data.""{mergingColumn}""
                     ) cached
                {(nocache == null ? "--" : "")}left join {nocache} records_nocache on records_nocache.""{nocacheMergingColumn}""=cached.""{nocacheMergingColumn}""";
        }

        /// <summary>
        /// Global-layout counterpart: g_cache rows are joined to data on the merge key and kept
        /// only if the session links copy holds their link key, then unioned with the joined new
        /// records.
        /// </summary>
        private async Task<string> GetCacheTablesUnionForDataAsync(
            CommandArguments arguments,
            DbConnection cn,
            string g_cache,
            string g_links,
            string links_cache,
            string records_new,
            string nocache,
            string closeCode,
            string closeCodeUnique,
            string nocacheMergingColumn,
            string columnChecked,
            string columnCheckedOrder,
            CancellationToken cancellationToken)
        {
            var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
            var mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;
            // As in GetCacheTablesUnionAsync, link matching uses the unique code only if the
            // global links table has that column; no transaction is passed to the check.
            var hasCCUniqueLinks = !string.IsNullOrEmpty(closeCodeUnique) && await ColumnExistsAsync(arguments, cn, null, g_links, closeCodeUnique, cancellationToken).ConfigureAwait(false);
            var mergingColumnLinks = hasCCUniqueLinks ? closeCodeUnique : closeCode;
            // This outer select uses leading commas, including before values, so each optional
            // column can be commented out on its own.
            return $@"
                select
                      cached.{COLUMN_ID}
                    , cached.""{closeCode}""      -- cc
                    {(hasCCUnique ? ", " : "--")}cached.""{closeCodeUnique}""     -- ccu
                    {(string.IsNullOrEmpty(columnChecked) ? "--" : ", ")}cached.""{columnChecked}""
                    {(string.IsNullOrEmpty(columnCheckedOrder) ? "--" : ", ")}cached.""{columnCheckedOrder}""
                    {(nocache == null ? ", cached.values as values" : ", coalesce(cached.values, '{}')||coalesce(records_nocache.values, '{}') as values")}
                from (
                        /* **cache** */
                        {(links_cache == null ? "/*" : "")}
                        select
                              data.{COLUMN_ID}
                             {(string.IsNullOrEmpty(columnChecked) ? "--" : ", ")}data.""{columnChecked}""
                             {(string.IsNullOrEmpty(columnCheckedOrder) ? "--" : ", ")}data.""{columnCheckedOrder}""
                             , g_cache.""{closeCode}""
                             {(hasCCUnique ? "," : "--")} g_cache.""{closeCodeUnique}""
                             , g_cache.values
                        from {g_cache} g_cache
                        join data on g_cache.""{mergingColumn}""=data.""{mergingColumn}""
                        where
                            exists (
                                select * from {links_cache} links_cache
                                    where g_cache.""{mergingColumnLinks}""=links_cache.""{mergingColumnLinks}""
                            )

                        union all
                        {(links_cache == null ? "*/" : "")}
                        /**cache_miss_records**/
                        select
                              data.{COLUMN_ID}
                            {(string.IsNullOrEmpty(columnChecked) ? "--" : ", ")}data.""{columnChecked}""
                            {(string.IsNullOrEmpty(columnCheckedOrder) ? "--" : ", ")}data.""{columnCheckedOrder}""
                            , records_new.""{closeCode}""
                            {(hasCCUnique ? "," : "--")} records_new.""{closeCodeUnique}""
                            , records_new.values
                        from {records_new} records_new
                        join data on records_new.""{mergingColumn}""=data.""{mergingColumn}""
                     ) cached
                {(nocache == null ? "--" : "")}left join {nocache} records_nocache on records_nocache.""{nocacheMergingColumn}""=cached.""{nocacheMergingColumn}""";
        }

        /// <summary>
        /// Returns a select over the named data table that maps the prefixed key columns back to
        /// their plain names, applies the optional where fragment and the exclusion array, sorts by
        /// id and optionally limits.
        /// </summary>
        private string GetDataStatement(
            IDbSessionContext arguments,
            string data,
            string where,
            string closeCode,
            string closeCodeUnique,
            string columnChecked,
            string columnCheckedOrder,
            int limit,
            IDataParameter pExLinks)
        {
            var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
            // The where fragment is appended right after the word where with no space, so it must
            // begin with its own whitespace or parenthesis.
            var hasWhere = !string.IsNullOrEmpty(@where);
            var phExLinks = pExLinks != null ? GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName) : null;

            // With neither a where fragment nor an exclusion, the where line is commented out;
            // with only an exclusion, a bare where is followed by the condition line; with both
            // they are joined by and. A negative limit comments the limit out: -1 returns all
            // rows, 0 returns none.
            return $@"
    select
          data.{COLUMN_ID}
        , data.""{ToSrv(closeCode)}"" as ""{closeCode}""
        {(hasCCUnique ? ", " : "--")}data.""{ToSrv(closeCodeUnique)}"" as ""{closeCodeUnique}""
        {(string.IsNullOrEmpty(columnChecked) ? "--" : ", ")}data.""{columnChecked}""
        {(string.IsNullOrEmpty(columnCheckedOrder) ? "--" : ", ")}data.""{columnCheckedOrder}""
    from {data} data
    {((!hasWhere && phExLinks == null) ? "--" : "")}where{(hasWhere ? @where : "")}
    {(phExLinks == null ? "" : ((hasWhere ? "  and " : "") + $"data.\"{ToSrv(closeCode)}\" <> all ({phExLinks})"))}
    order by data.{COLUMN_ID}
    {(limit >= 0 ? "" : "--")}limit {limit}";
        }

        /// <summary>
        /// Adds PREFIX_COL_SRV in front of a name; the client tables below use it for key, relation
        /// and filter columns, and GetDataStatement maps such names back with an alias.
        /// </summary>
        private static string ToSrv(string columnName) => PREFIX_COL_SRV + columnName;

        /// <summary>
        /// Creates the client data table with id, a prefixed filter flag and prefixed copies of the
        /// key and relation columns, plus the filter table, and returns the schema of the marked
        /// columns.
        /// </summary>
        private async Task<TableSchema> CreateClientDataTableAsync(
            CommandArguments arguments,
            DbConnection cn,
            IDataAdjuster dataAdjuster,
            string clientDataTableName,
            string clientDataFilterTableName,
            TableSchema tableSchema,
            CacheTables cacheTables,
            string columnChecked,
            string columnCheckedOrder,
            string columnRelKey,
            string columnRelUp,
            CancellationToken cancellationToken)
        {
            // tableSchemaData lists the client table's columns after id and filter;
            // tableSchemaMarked collects the same key columns under plain names and is what the
            // caller receives.
            var tableSchemaData = new TableSchema();

            TableSchema tableSchemaMarked = null;
            if (!string.IsNullOrEmpty(columnChecked))
            {
                tableSchemaMarked = new TableSchema();

                // The checked column keeps the source definition when the source has it, otherwise
                // becomes a short column; either way it defaults to 0 and is stored unprefixed in
                // both schemas.
                var columnSchema = tableSchema.Contains(columnChecked) ? new ColumnSchema(tableSchema[columnChecked]) : new ColumnSchema(new DataColumn(columnChecked, typeof(short)), columnChecked);
                columnSchema.DefaultValue = 0;
                tableSchemaData.Columns.Add(columnSchema.ColumnName, columnSchema);
                tableSchemaMarked.Columns.Add(columnSchema.ColumnName, columnSchema);
            }

            // Index statements are collected first and emitted after the create table, because
            // they need the table to exist.
            var sbIndex = new StringBuilder()
                .AppendLine($"create index on {clientDataTableName} ({COLUMN_ID});")
                .AppendLine($"create index on {clientDataTableName} ({ToSrv("filter")});");
            // Key columns are matched case-insensitively against the adjuster's list and taken in
            // the source schema's order.
            foreach (var col in tableSchema.Columns.Keys.Where(col => dataAdjuster.KeyColumns.Contains(col, StringComparer.OrdinalIgnoreCase)))
            {
                var columnSchema = new ColumnSchema(tableSchema[col]);
                // The marked schema gets an unprefixed copy; a second copy is built so that
                // renaming it with the prefix leaves this one unchanged.
                tableSchemaMarked?.Columns.Add(columnSchema.ColumnName, columnSchema);

                columnSchema = new ColumnSchema(tableSchema[col]);
                columnSchema.ColumnName = ToSrv(columnSchema.ColumnName);
                tableSchemaData.Columns.Add(columnSchema.ColumnName, columnSchema);

                sbIndex.AppendLine($"create index on {clientDataTableName} (\"{columnSchema.ColumnName}\");");
            }

            // The checked-order column is added unprefixed with default 0, unless the source lacks
            // it or it was already added as a prefixed key column.
            if (!string.IsNullOrEmpty(columnCheckedOrder) && tableSchema.Contains(columnCheckedOrder) && !tableSchemaData.Contains(ToSrv(columnCheckedOrder)))
            {
                var columnSchema = new ColumnSchema(tableSchema[columnCheckedOrder]);
                columnSchema.ColumnName = columnSchema.ColumnName;
                columnSchema.DefaultValue = 0;
                tableSchemaData.Columns.Add(columnSchema.ColumnName, columnSchema);
                tableSchemaMarked?.Columns.Add(columnSchema.ColumnName, columnSchema);
                sbIndex.AppendLine($"create index on {clientDataTableName} (\"{columnSchema.ColumnName}\");");
            }

            // Relation columns go only into the data table, prefixed and indexed, and are skipped
            // when already present as key columns.
            if (!string.IsNullOrEmpty(columnRelKey) && tableSchema.Contains(columnRelKey) && !tableSchemaData.Contains(ToSrv(columnRelKey)))
            {
                var columnSchema = new ColumnSchema(tableSchema[columnRelKey]);
                columnSchema.ColumnName = ToSrv(columnSchema.ColumnName);
                tableSchemaData.Columns.Add(columnSchema.ColumnName, columnSchema);
                sbIndex.AppendLine($"create index on {clientDataTableName} (\"{columnSchema.ColumnName}\");");
            }

            if (!string.IsNullOrEmpty(columnRelUp) && tableSchema.Contains(columnRelUp) && !tableSchemaData.Contains(ToSrv(columnRelUp)))
            {
                var columnSchema = new ColumnSchema(tableSchema[columnRelUp]);
                columnSchema.ColumnName = ToSrv(columnSchema.ColumnName);
                tableSchemaData.Columns.Add(columnSchema.ColumnName, columnSchema);
                sbIndex.AppendLine($"create index on {clientDataTableName} (\"{columnSchema.ColumnName}\");");
            }

            var sb = new StringBuilder();
            // if not exists turns the create table statements into no-ops on a repeat run, but the
            // insert is unconditional, so each run adds another 0 row to the filter table.
            sb.Append($@"
create unlogged table if not exists {clientDataTableName}
    ({COLUMN_ID} bigint,
    {ToSrv("filter")} int default 0,
    {string.Join(", ", PgRelationalOutcomeMixin.GetColumnsDeclarationPg(tableSchemaData, cacheTables.OriginDataSourceType, false, true).Values.ToArray())});

{sbIndex}
create unlogged table if not exists {clientDataFilterTableName} ({ToSrv("value")} int not null default 0);

insert into {clientDataFilterTableName} ({ToSrv("value")}) values (0);
");

            // The connection is not disposed here; it stays with the caller.
            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);

            // Null when columnChecked is empty, since the marked schema is only built for a
            // checked column.
            return tableSchemaMarked;
        }
    }
}
