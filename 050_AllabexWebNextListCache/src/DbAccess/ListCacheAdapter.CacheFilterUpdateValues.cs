/*
 * Applies a batch of server-side changes, staged in an upd table plus its links table, to a list's
 * cache tables and client-data table inside one transaction, and returns the client-data row count
 * together with the count of rows marked by the current filter. The single method builds
 * PostgreSQL script text in one StringBuilder and sends it in up to four batches. The first batch
 * reads the stored filter value and the upd row count and deletes rows whose links changed but
 * whose records are gone. When upd has rows, a second batch updates matching rows and a third
 * inserts missing ones. The final batch optionally re-marks rows against the filter condition and
 * then reads the counts. Any exception rolls the transaction back and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;

namespace Allabex.WebNext.ListCache.DbAccess;

public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
{
    /// <inheritdoc />
    public async Task<Tuple<int, int>> CacheFilterUpdateValuesAsync(
        ICacheContext arguments,
        CacheTables cacheTables,
        string updTableName,
        string updLinksTableName,
        string[] exLinks,
        bool keepRecordsMarked,
        string filterCondition,
        IEnumerable<string> filterColumns,
        CancellationToken cancellationToken)
    {
        // tableSchemaNoCache may be null. In that case the nocache update and insert statements
        // are skipped, and the check whether nocache holds the CCU column goes to the database
        // instead of the schema.
        var (
            tableSchema,
            dataAdjuster,
            columnChecked,
            columns,
            tableSchemaNoCache,
            updTableSchema
        ) = arguments;
        // This one dbAccess opens the connection and the transaction, runs every batch and creates
        // the exLinks parameter, so all statements share a single session.
        var dbAccess = GetDbAccess(arguments);
        // A null name here skips the first-batch cache deletes and the records_cache update. It
        // also cuts the records_cache condition from the records_new insert.
        var recordsCacheTableName = m_settings.DataInSession // данные в сессии - используем records cache
            ? cacheTables.RecordsCacheTableName
            : cacheTables.LinksCacheTableName;
        // These names are interpolated unquoted into the SQL text below, so each must already be a
        // valid table reference in the database.
        var recordsNewTableName = cacheTables.RecordsNewTableName;
        var nocacheTableName = cacheTables.NocacheTableName;
        var clientDataTableName = cacheTables.ClientDataTableName;
        var clientDataFilterCounterTableName = cacheTables.ClientDataFilterCounterTableName;
        var updTableNameLocalVar = updTableName;
        var updLinksTableNameLocalVar = updLinksTableName;
        // The connection is disposed when the outer await using block ends, after the transaction
        // has been disposed.
        var connection = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
        await using (connection)
        {
            // далее делаем синхронизацию  по ccu, если есть
            var globalCacheTableName = cacheTables.GlobalCacheTableName;
            // Read with a null transaction, before the transaction starts. A null schema skips the
            // copy of global-cache rows into records_new in non-session mode.
            var globalCacheTableSchemaUnno =
                await GetTableSchemaAsync(arguments, connection, null, globalCacheTableName, cancellationToken)
                    .ConfigureAwait(false);
            // Every batch below runs in this transaction, so a failure in any batch is undone as a
            // whole by the rollback further down.
            var transaction = await dbAccess.BeginTransactionAsync(arguments, connection, cancellationToken)
                .ConfigureAwait(false);
            // The transaction is disposed on leaving this block, after either the commit or the
            // rollback.
            await using (transaction)
            {
                // The catch only records the error. The rollback and rethrow happen after the try
                // block, so the transaction is rolled back before the error leaves the method.
                Exception exception = null;
                // Stays null only when an exception was caught, and in that case it is never
                // returned.
                Tuple<int, int> result = null;

                // Holds the first batch's results (filter value and upd count), and later the
                // final batch's counts.
                DataSet resultDataSet;
                try
                {
                    // Links tables are always joined on this close-code column, whichever merging
                    // column is chosen below.
                    var grpCc = dataAdjuster.CloseCode;
                    var grpCcU = dataAdjuster.CloseCodeUnique;
                    // The unique close code is used for matching only when it is configured and
                    // upd actually carries that column.
                    var idsByCcu = !string.IsNullOrEmpty(grpCcU)
                                   && updTableSchema.Contains(grpCcU);
                    // Example: CloseCodeUnique set and present in upd means records are matched by
                    // it. If it is empty or missing from upd, records are matched by CloseCode.
                    var mergingColumn = idsByCcu ? grpCcU : grpCc;
                    // The && chain short-circuits, so the database column check runs only when
                    // nocache exists, ids go by CCU and the in-memory nocache schema is absent.
                    // The ?? prefers that schema when it is given.
                    var cacheNoChange = nocacheTableName != null && idsByCcu &&
                                        (tableSchemaNoCache?.Contains(grpCcU)
                                         ?? await ColumnExistsAsync(
                                                 arguments, connection, transaction,
                                                 tableName: nocacheTableName,
                                                 columnName: grpCcU,
                                                 cancellationToken).ConfigureAwait(false)
                                        );
                    // nocache statements use this column. It differs from mergingColumn when upd
                    // has the CCU but nocache lacks it, and then nocache is matched by CloseCode.
                    var cacheNoChangeMergingColumn = cacheNoChange ? grpCcU : grpCc;

                    // exLinks/ExLinksCond исключаем при подсчете количества записей, попавших под фильтр
                    var evalFilter = filterCondition?.Length > 0;
                    // One builder is reused for all batches. It is cleared after the first and
                    // second batches and again before filter evaluation.
                    var sb = new StringBuilder();

                    // Result table 0 is the stored filter value and table 1 is the upd row count.
                    // The index and deletes that follow return no rows, so those table positions
                    // hold. The index speeds up the joins on links_upd by close code.
                    sb.Append($$"""

                                select {{ToSrv("value")}} from {{clientDataFilterCounterTableName}};
                                select count(*) from {{updTableName}}; 

                                create index on {{updLinksTableName}} ("{{grpCc}}");

                                """);

                    /** для решения проблемы инвалидации при добавлении ссылки 
                     */
                    if (recordsCacheTableName != null)
                    {
                        // In session mode only the stale rows are removed from the records cache.
                        // These are rows whose close code appears in links_upd but whose merging
                        // key no longer appears in upd. The surviving rows are updated in place
                        // later.
                        if (m_settings.DataInSession)
                        {
                            sb.Append($$"""

                                        {{"-- удалить записи в records_cache/links_cache по сс, которые есть в links_upd, но сс/ccu которых нет в upd"}}
                                        delete from {{recordsCacheTableName}} records_cache
                                        using {{updLinksTableName}} as links_upd
                                        where links_upd."{{grpCc}}"=records_cache."{{grpCc}}"
                                              and not exists (select * from {{updTableName}} upd where records_cache."{{mergingColumn}}"=upd."{{mergingColumn}}");

                                        """);
                        }
                        else
                        {
                            // было ошибочно: records_new/records_cache, теперь только records_new
                            if (globalCacheTableSchemaUnno != null)
                            {
                                // Takes every global-cache column except the id column, lowercased
                                // and quoted. The same list is used for the insert target and the
                                // select, so the columns line up pairwise.
                                var columnsCacheList = globalCacheTableSchemaUnno.Columns.Keys
                                    .Where(col => !col.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase))
                                    .Select(col => "\"" + col.ToLower() + "\"")
                                    .ToList();
                                // Copies global-cache rows that upd touches but records_new lacks.
                                // The later records_new update then applies upd values to them
                                // too. Both existence checks compare on mergingColumn.
                                sb.Append($$"""

                                            -- перенести записи из cache в records_new, которых там нет, но есть в upd. Далее они будут обновляться данными из upd (см. ниже)
                                            insert into {{recordsNewTableName}} ({{string.Join(", ", columnsCacheList)}})
                                              select {{string.Join(", ", columnsCacheList.Select(c => "g_cache." + c))}}
                                              from {{globalCacheTableName}} g_cache
                                              where
                                                exists (
                                                  select * from {{updTableName}} upd
                                                    where g_cache."{{mergingColumn}}"=upd."{{mergingColumn}}"
                                                )
                                                and not exists (
                                                  select * from {{recordsNewTableName}} records_new
                                                    where g_cache."{{mergingColumn}}"=records_new."{{mergingColumn}}"
                                                );

                                            """);
                            }

                            // для обновленных записей - удаляем записи из cache (далее копируем туда при первом обращении)
                            sb.Append($$"""

                                        -- удалить обновленные записи в links_cache по сс(u), которые есть в links_upd:
                                        --   те, которые есть в upd (действительно обновленные) - более не используются из cache, они уже скопированы в records_new (см. выше)
                                        --   те, которых нет в upd (удаленные на сервере) - так же смело удаляются
                                        delete from {{recordsCacheTableName}} records_cache
                                        using {{updLinksTableName}} as links_upd
                                        where records_cache."{{grpCc}}"=links_upd."{{grpCc}}";

                                        """);
                        }
                    }

                    // для решения проблемы инвалидации при добавлении ссылки, в records_new/records_cache нужно удалить записи, сс которых нет в upd
                    sb.Append($$"""

                                -- удалить записи в records_new по сс, которые есть в links_upd, но сс/ccu которых нет в upd
                                delete from {{recordsNewTableName}} records_new
                                using {{updLinksTableName}} as links_upd
                                where links_upd."{{grpCc}}"=records_new."{{grpCc}}"
                                      and not exists (select * from {{updTableName}} upd where records_new."{{mergingColumn}}"=upd."{{mergingColumn}}");

                                -- удалить записи в data по сс, которые есть в links_upd, но сс/ccu которых нет в upd
                                delete from {{clientDataTableName}} data
                                using {{updLinksTableName}} as links_upd
                                where links_upd."{{grpCc}}"=data."{{ToSrv(grpCc)}}"
                                      and not exists (select * from {{updTableName}} upd where data."{{ToSrv(mergingColumn)}}"=upd."{{mergingColumn}}");

                                """);

                    // The deletes take effect inside the transaction, so the update and insert
                    // batches below already see the pruned tables.
                    resultDataSet = await dbAccess
                        .ExecuteDataSetAsync(
                            arguments, connection, transaction, CommandType.Text,
                            sb.ToString(), 1, cancellationToken).ConfigureAwait(false);

                    // Cleared so that the update batch starts from empty text.
                    sb.Clear();
                    // для первоначального заполнения значения filter
                    object initialFilterValue = null;
                    // Stays null when the counter table has no row. The value is later written
                    // literally into SQL as the filter mark.
                    if (resultDataSet.Tables.Count >= 1 && resultDataSet.Tables[0].Rows.Count > 0)
                        initialFilterValue = resultDataSet.Tables[0].Rows[0][0];
                    var countUpd = 0;
                    // A zero count skips every update and insert, and the method then only reads
                    // the counts.
                    if (resultDataSet.Tables.Count >= 2 && resultDataSet.Tables[1].Rows.Count > 0)
                        countUpd = Convert.ToInt32(resultDataSet.Tables[1].Rows[0][0]);

                    // Stays null unless a filter is evaluated with a non-empty exLinks. It is
                    // passed to the final batch in either case.
                    DbParameter exLinksParam = null;
                    if (countUpd > 0) // если есть изменения - переносим
                    {
                        // While these stay null, the records_new and records_cache updates and the
                        // records_new insert are skipped.
                        string records_newStr = null;
                        string records_newStr_src = null;
                        // Builds two lists of every upd column except the key columns (kept as
                        // columns, not in values). The first is the plain column list; the second
                        // casts each field out of the upd values jsonb to its column type. The
                        // trailing ", " is trimmed after the loop, and the lists stay null when
                        // there are no such columns.
                        foreach (var columnSchema in updTableSchema.Columns.Values
                                     .Where(schema => !dataAdjuster.KeyColumns.Contains(schema.ColumnName, StringComparer.OrdinalIgnoreCase)))
                        {
                            records_newStr += "upd.\"" + columnSchema.ColumnName + "\", ";
                            // Example: a column "price" yields cast(upd.values->>'price' as T) as
                            // "price", where T is the PostgreSQL type text from ToPgAwareString
                            // for the origin data source type.
                            records_newStr_src +=
                                $@"
            cast(upd.values->>'{columnSchema.ColumnName}' as {columnSchema.ToPgAwareString(cacheTables.OriginDataSourceType)}) as ""{columnSchema.ColumnName}"", ";
                        }

                        // The `?.` keeps the lists null when upd has no non-key column. TrimEnd
                        // removes only the trailing separator.
                        records_newStr = records_newStr?.TrimEnd(' ', ',');
                        records_newStr_src = records_newStr_src?.TrimEnd(' ', ',');
                        if (!string.IsNullOrEmpty(records_newStr))
                        {
                            // The subquery unpacks and casts the fields from upd's jsonb, and the
                            // lateral select narrows them to the value columns, so row_to_json
                            // keys are the column names. jsonb || overwrites keys present on its
                            // right, so upd fields replace old ones and other stored keys stay. A
                            // null values column starts from '{}'.
                            sb.Append($$"""

                                        -- обновить записи в records_new по сс(u), которые есть в upd и в records_new
                                        update {{recordsNewTableName}} records_new
                                        set values = coalesce(records_new.values, '{}')||row_to_json(src_cols)::jsonb
                                        from (select
                                                    "{{mergingColumn}}", {{records_newStr_src}}
                                                from {{updTableName}} upd
                                             ) upd
                                          cross join lateral (select {{records_newStr}}) src_cols
                                        where records_new."{{mergingColumn}}"=upd."{{mergingColumn}}";

                                        """);
                            // records_cache is updated only in session mode. In the other mode the
                            // touched rows were deleted from the links cache in the first batch.
                            if (recordsCacheTableName != null && m_settings.DataInSession)
                            {
                                // то же для cache, только в случае если данные в сессии
                                sb.Append($$"""

                                            -- обновить записи в records_cache по сс(u), которые есть в upd и в records_cache
                                            update {{recordsCacheTableName}} records_cache
                                            set values = coalesce(records_cache.values, '{}')||row_to_json(src_cols)::jsonb
                                            from (select
                                                        "{{mergingColumn}}", {{records_newStr_src}}
                                                    from {{updTableName}} upd
                                                 ) upd
                                              cross join lateral (select {{records_newStr}}) src_cols
                                            where records_cache."{{mergingColumn}}"=upd."{{mergingColumn}}";

                                            """);
                            }
                        }

                        // section for nocache
                        string nocacheNewStr = null;
                        string nocacheNewStrSrc = null;
                        // Runs only when both the nocache schema and the table name are known.
                        if (tableSchemaNoCache != null && nocacheTableName != null)
                        {
                            // обновляем только те записи, что есть в nocache - т.е. изменились только ссылки
                            foreach (var columnSchema in updTableSchema.Columns.Values
                                         .Where(schema => !schema.ColumnName.Equals(cacheNoChangeMergingColumn, StringComparison.OrdinalIgnoreCase)))
                            {
                                // Unlike the records_new lists, these lists keep the key columns.
                                // Only the nocache merging column is left out.
                                nocacheNewStr += "upd.\"" + columnSchema.ColumnName + "\", ";
                                nocacheNewStrSrc +=
                                    $@"
            cast(upd.values->>'{columnSchema.ColumnName}' as {columnSchema.ToPgAwareString(cacheTables.OriginDataSourceType)}) as ""{columnSchema.ColumnName}"", ";
                            }

                            nocacheNewStr = nocacheNewStr?.TrimEnd(' ', ',');
                            nocacheNewStrSrc = nocacheNewStrSrc?.TrimEnd(' ', ',');
                            // Updates only rows already in nocache, matched by
                            // cacheNoChangeMergingColumn, and merges their jsonb values in the
                            // same way as records_new.
                            if (!string.IsNullOrEmpty(nocacheNewStr))
                            {
                                sb.Append($$"""

                                            -- обновить записи в nocache по сс(u), которые есть в upd и в nocache
                                            update {{nocacheTableName}} nocache
                                            set values = coalesce(nocache.values, '{}')||row_to_json(src_cols)::jsonb
                                            from (select
                                                        "{{cacheNoChangeMergingColumn}}", {{nocacheNewStrSrc}}
                                                    from {{updTableName}} upd
                                                 ) upd
                                              cross join lateral (select {{nocacheNewStr}}) src_cols
                                            where nocache."{{cacheNoChangeMergingColumn}}"=upd."{{cacheNoChangeMergingColumn}}";

                                            """);
                            }
                        }

                        // The checked column is copied from upd only when it is named, is among
                        // the displayed columns (ignoring case) and exists in upd.
                        var isCheckedEvaluated =
                            !string.IsNullOrEmpty(columnChecked)
                            && columns.Contains(columnChecked, StringComparer.OrdinalIgnoreCase)
                            && updTableSchema.Contains(columnChecked);
                        // For data rows matched by mergingColumn, the filter resets to null when a
                        // filter condition will re-mark them, or to 0 otherwise. The checked value
                        // is overwritten from upd unless keepRecordsMarked is set, which keeps
                        // existing marks.
                        sb.Append($$"""

                                    -- обновить data.filter и data.checked
                                    update {{clientDataTableName}} data
                                    set
                                        {{ToSrv("filter")}} = {{(evalFilter ? "null" : "0")}}
                                       {{(isCheckedEvaluated && !keepRecordsMarked
                                           ? $",\"{columnChecked}\" = cast(upd.values->>'{columnChecked}' as {updTableSchema[columnChecked].ToPgAwareString(cacheTables.OriginDataSourceType)})"
                                           : "")}}
                                    from {{updTableName}} upd
                                    where data."{{ToSrv(mergingColumn)}}"=upd."{{mergingColumn}}";

                                    """);
                        // This batch is never empty, because the data update is always appended.
                        await dbAccess.ExecuteNonQueryAsync(
                            arguments, connection, transaction, CommandType.Text, sb.ToString(), cancellationToken)
                            .ConfigureAwait(false);
                        // Cleared so that the insert batch starts from empty text.
                        sb.Clear();

                        // Key columns (the merging column among them, so that new rows carry
                        // it), joined as quoted, comma-terminated lists. The values list uses the
                        // client-data (ToSrv) column names. With no key column the result is
                        // null, and the inserts below are then skipped.
                        var keyStr = dataAdjuster.KeyColumns
                            .Aggregate((string)null, (current, c) => current + ("\"" + c + "\", "));
                        // Uses the ToSrv names for the same key columns, in the same order, as the
                        // target list of the data insert.
                        var valuesStr = dataAdjuster.KeyColumns
                            .Aggregate((string)null,
                                (current, c) => current + ("\"" + ToSrv(c) + "\", "));
                        // The matching select list from upd. Because the order matches keyStr,
                        // targets and sources pair up.
                        var linksStr = dataAdjuster.KeyColumns
                            .Aggregate((string)null,
                                (current, c) => current + ("upd.\"" + (c) + "\", "));
                        // Inserting needs both value columns for the jsonb and at least one key
                        // column.
                        if (!string.IsNullOrEmpty(records_newStr) && keyStr?.Length > 0)
                        {
                            // In non-session mode the table checked is the links cache, so new
                            // records are compared on close code. In session mode they are
                            // compared on the merging column.
                            var fromColumnName = m_settings.DataInSession ? mergingColumn : grpCc;
                            // keyStr ends in ", ", so "({{keyStr}}values)" lists the keys and then
                            // the values column. The merging column is aliased __mergingColumn, so
                            // the not-exists check has a single name for it. When
                            // recordsCacheTableName is null, the interpolation ends the statement
                            // with "; --", which comments out the records_cache condition.
                            sb.Append($$"""

                                        -- добавить записи в records_new по сс(u), которые есть в upd, и которых нет в records_new и в records_cache
                                        insert into {{recordsNewTableName}} ({{keyStr}}values)
                                        select {{linksStr}}
                                               row_to_json(src_cols)::jsonb
                                        from (select
                                                    {{keyStr}}
                                                    "{{mergingColumn}}" as __mergingColumn, {{records_newStr_src}}
                                                from {{updTableName}} upd
                                             ) upd
                                          cross join lateral (select {{records_newStr}}) src_cols
                                        where not exists (select * from {{recordsNewTableName}} records_new where upd.__mergingColumn=records_new."{{mergingColumn}}")
                                        {{(recordsCacheTableName != null ? "" : "; --")}}and not exists (select * from {{recordsCacheTableName}} records_cache where upd."{{fromColumnName}}"=records_cache."{{fromColumnName}}");

                                        """);
                        }

                        // nocache rows are inserted only when the nocache update lists were built.
                        if (!string.IsNullOrEmpty(nocacheNewStr))
                        {
                            // Key columns other than cacheNoChangeMergingColumn. When none remain,
                            // the list stays null and the nocache insert is skipped.
                            var keyStrNonCache = dataAdjuster.KeyColumns
                                .Where(c => !c.Equals(cacheNoChangeMergingColumn, StringComparison.OrdinalIgnoreCase))
                                .Aggregate((string)null,
                                    (current, c) => current + "\"" + c + "\", ");
                            var linksStrNonCache = dataAdjuster.KeyColumns
                                .Where(c => !c.Equals(cacheNoChangeMergingColumn, StringComparison.OrdinalIgnoreCase))
                                .Aggregate((string)null,
                                    (current, c) => current + "upd.\"" + c + "\", ");
                            if (keyStrNonCache?.Length > 0)
                            {
                                // Inserts upd rows whose merging value is not yet in nocache, with
                                // the same jsonb packing as the records_new insert.
                                sb.Append($$"""

                                            -- добавить записи в nocache по сс(u), которые есть в upd, и которых нет в nocache
                                            insert into {{nocacheTableName}} ({{keyStrNonCache}}values)
                                            select {{linksStrNonCache}}
                                                   row_to_json(src_cols)::jsonb
                                            from (select
                                                        {{keyStrNonCache}}
                                                        "{{cacheNoChangeMergingColumn}}" as __mergingColumn, {{nocacheNewStrSrc}}
                                                    from {{updTableName}} upd
                                                 ) upd
                                              cross join lateral (select {{nocacheNewStr}}) src_cols
                                            where not exists (select * from {{nocacheTableName}} nocache where upd.__mergingColumn=nocache."{{cacheNoChangeMergingColumn}}");

                                            """);
                            }
                        }

                        if (keyStr?.Length > 0)
                        {
                            // New ids continue from the current maximum id, or 0 when data is
                            // empty, numbered by row_number. Example: max id 40 and three new upd
                            // rows give ids 41, 42 and 43, ordered by close code, then by CCU when
                            // ids go by CCU. The filter starts as null or 0, as in the update
                            // above.
                            sb.Append($$"""

                                        -- добавить записи в data по сс(u), которые есть в upd, и которых нет в data
                                        insert into {{clientDataTableName}} ({{COLUMN_ID}}, {{valuesStr}}{{ToSrv("filter")}}{{(
                                                  isCheckedEvaluated
                                                      ? ", " + columnChecked
                                                      : "")}})
                                        select coalesce((select max({{COLUMN_ID}}) from {{clientDataTableName}}), 0) +
                                                    row_number() over (order by upd."{{grpCc}}"{{(
                                                       idsByCcu
                                                           ? ", upd." + "\"" + grpCcU + "\""
                                                           : "")}}),
                                               {{linksStr}}{{(evalFilter ? "null" : "0")}}{{(isCheckedEvaluated
                                                   ? $", cast(upd.values->>'{columnChecked}' as {updTableSchema[columnChecked].ToPgAwareString(cacheTables.OriginDataSourceType)})"
                                                   : "")}}
                                        from {{updTableName}} upd
                                        where not exists (select * from {{clientDataTableName}} data where upd."{{mergingColumn}}"=data."{{ToSrv(mergingColumn)}}");

                                        """);
                        }

                        // The text is empty when neither insert applied, for example when there
                        // are no key columns. In that case no command is sent.
                        if (sb.Length > 0)
                        await dbAccess.ExecuteNonQueryAsync(
                            arguments, connection, transaction, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);

                        // The filter statements built here are not run now. They go out in the
                        // final batch, ahead of the count queries.
                        if (evalFilter)
                        {
                            sb.Clear();

                            // exLinks becomes a database parameter only when it has elements.
                            exLinksParam = exLinks != null && exLinks.Length > 0
                                ? dbAccess.CreateParameter("exLinks", exLinks)
                                : null;

                            // Returns the SQL text of a union over the cache tables. This text may
                            // refer to exLinksParam, which is why the parameter travels with the
                            // final batch.
                            var recordsCacheTable = await GetCacheTablesUnionAsync(
                                arguments, connection, null, cacheTables, tableSchemaNoCache, grpCc,
                                grpCcU, cacheNoChangeMergingColumn, exLinksParam, cancellationToken).ConfigureAwait(false);
                            var filterColumnsStr = GetFilterColumns(
                                filterColumns?.ToArray(), columnChecked, grpCc, grpCcU, tableSchema,
                                tableSchemaNoCache, cacheTables.OriginDataSourceType);

                            // Only rows whose filter is still null, meaning those touched by upd
                            // above, are re-marked. Example: a stored value of 7 gives matching
                            // rows 7 and the rest 0, so the count below counts rows equal to 7.
                            // Rows not touched keep their earlier mark.
                            sb.Append($$"""

                                        update {{clientDataTableName}} data
                                        set {{ToSrv("filter")}} = {{initialFilterValue}}
                                        from (
                                                select d."{{mergingColumn}}"
                                                       /* поля для фильтрации */{{filterColumnsStr}}

                                                from ({{recordsCacheTable}}
                                                     ) d
                                             ) t
                                        where data.{{ToSrv("filter")}} is null and t."{{mergingColumn}}"=data."{{ToSrv(mergingColumn)}}" and ({{filterCondition}});

                                        update {{clientDataTableName}} data
                                        set {{ToSrv("filter")}} = 0
                                        where data.{{ToSrv("filter")}} is null;

                                        """);
                        }
                    }

                    // Table 0 gets the total number of data rows. Table 1 gets the rows carrying
                    // the current filter mark, or a constant -1 when no filter is evaluated.
                    sb.Append($$"""

                                select count(*) from {{clientDataTableName}};
                                select {{(evalFilter
                                    ? $"count(*) from {clientDataTableName} where {ToSrv("filter")} = {initialFilterValue}"
                                    : "-1")}};

                                """);
                    // Sends the accumulated text together with exLinksParam. That parameter may be
                    // null, and the null-forgiving operator only silences the compiler warning.
                    resultDataSet = await dbAccess.ExecuteDataSetAsync(
                            arguments, connection, transaction, CommandType.Text,
                            sb.ToString(), 1, cancellationToken, exLinksParam!)
                        .ConfigureAwait(false);
                    // The commit comes before the counts are read from the result set.
                    await dbAccess.CommitTransactionAsync(arguments, transaction, cancellationToken).ConfigureAwait(false);

                    var maxCount = Convert.ToInt32(resultDataSet.Tables[0].Rows[0][0]);
                    // Without a filter the filtered count equals the total, and the -1 row is
                    // ignored.
                    var filteredCount = evalFilter
                        ? Convert.ToInt32(resultDataSet.Tables[1].Rows[0][0])
                        : maxCount;
                    // Item1 is the total number of client-data rows. Item2 is the number of rows
                    // marked by the filter, or the total when there is no filter.
                    result = new Tuple<int, int>(maxCount, filteredCount);
                }
                catch (Exception e)
                {
                    // Cancellation and database errors both land here and take the rollback path.
                    exception = e;
                }

                if (exception != null)
                {
                    // The rollback is awaited first. ExceptionDispatchInfo then rethrows the
                    // original exception with its original stack trace.
                    await dbAccess.RollbackTransactionAsync(arguments, transaction, cancellationToken).ConfigureAwait(false);
                    ExceptionDispatchInfo.Capture(exception).Throw();
                }

                // Reached only after a successful commit, so the result here is never null.
                return result;
            }
        }
    }
}
