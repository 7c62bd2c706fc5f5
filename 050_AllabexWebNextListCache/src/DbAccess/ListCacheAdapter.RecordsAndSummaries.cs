/*
 * Reads, locates, marks and totals rows of a per-client list cache held in PostgreSQL tables. The
 * record reader, link reader and record-id lookup each build only a WHERE fragment and its
 * parameters inside a callback, and pass it to a shared GetDataAsync overload that runs the query.
 * That overload hands the callback the name of the filter-counter table. The marking methods write
 * the checked flag, and optionally a check order, into the client data table. Summaries sum the
 * chosen columns, either straight from that table or over the union of cache tables joined back to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.Data.Pg;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.Performance;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.Utilities;
using Npgsql;

namespace Allabex.WebNext.ListCache.DbAccess;

public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
{
    /// <summary>
    /// Returns the rows whose id is in recordIds. The callback yields the condition and its single
    /// array parameter; with withFilter, rows must also carry the filter value currently stored in
    /// the filter-counter table.
    /// </summary>
    public async Task<SchemableRelationalOutcome> GetDataAsync(CommandArguments arguments, TableSchema tableSchema,
        TableSchema tableSchemaNocache, string[] columns, string columnChecked, string columnCheckedOrder,
        bool withFilter, CacheTables cacheTables, DocumentListAdjuster dataAdjuster, long[] recordIds, int[] exLinks,
        CancellationToken cancellationToken)
    {
        return await GetDataAsync(arguments, tableSchema, tableSchemaNocache, columns, columnChecked,
            columnCheckedOrder, cacheTables, dataAdjuster, exLinks, filter_counter =>
            {
                var dbAccess = GetDbAccess(arguments);
                var pRecords = dbAccess.CreateParameter("records", recordIds);
                // The records array is bound as one parameter and matched with "= any (...)", so
                // the SQL text is the same whatever the number of ids. An empty array simply
                // matches no row.
                var condition = $@"
            data.{COLUMN_ID} = any ({dbAccess.GetParameterPlaceholder(pRecords.ParameterName)})
            {(withFilter ? $"and data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})" : "")}";
                return Tuple.Create(condition, new[] {pRecords});
            }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Same pattern as GetDataAsync, but rows are matched by the adjuster's CloseCode column
    /// against the links array. No checked or check-order column is requested.
    /// </summary>
    public async Task<SchemableRelationalOutcome> GetDataByLinksAsync(CommandArguments arguments, TableSchema tableSchema,
        TableSchema tableSchemaNocache, string[] columns, bool withFilter,
        CacheTables cacheTables, DocumentListAdjuster dataAdjuster, int[] links, int[] exLinks,
        CancellationToken cancellationToken)
    {
        return await GetDataAsync(arguments, tableSchema, tableSchemaNocache, columns, null, null,
            cacheTables, dataAdjuster, exLinks, filter_counter =>
            {
                var dbAccess = GetDbAccess(arguments);
                var pLinks = dbAccess.CreateParameter("links", links);
                // CloseCode is quoted after ToSrv, so the server-side name keeps its exact case.
                var condition = $@"
            data.""{ToSrv(dataAdjuster.CloseCode)}"" = any ({dbAccess.GetParameterPlaceholder(pLinks.ParameterName)})
            {(withFilter ? $"and data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})" : "")}";
                return Tuple.Create(condition, new[] {pLinks});
            }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Looks up the cache id of one row by its link, by its unique close code, or by both together.
    /// Returns -1 when nothing usable comes back.
    /// </summary>
    public async Task<long> GetRecordIdAsync(CommandArguments arguments, TableSchema tableSchema,
        TableSchema tableSchemaNocache, CacheTables cacheTables,
        DocumentListAdjuster dataAdjuster, int? link, object linkUnique, CancellationToken cancellationToken)
    {

        var hasCCUnique = !string.IsNullOrEmpty(dataAdjuster.CloseCodeUnique);
        // The unique value is converted only when the adjuster names a unique column and the table
        // schema has it, so the parameter gets the column's .NET type. For example, the string
        // form of a Guid becomes a Guid for a Guid column, a 16-byte array goes through the Guid
        // byte constructor, and "42" becomes an Int32 for an int column.
        if (hasCCUnique && linkUnique != null && tableSchema.Contains(dataAdjuster.CloseCodeUnique))
        {
            var valueSchema = tableSchema[dataAdjuster.CloseCodeUnique];
            var type = valueSchema.DataType2;
            linkUnique = type == typeof(Guid)
                ? linkUnique is string
                    ? new Guid((string)linkUnique)
                    : linkUnique is byte[]
                        ? new Guid((byte[])linkUnique)
                        : linkUnique
                : Convert.ChangeType(linkUnique, Type.GetTypeCode(type));
        }

        var outcome = await GetDataAsync(arguments, tableSchema, tableSchemaNocache, new[] { COLUMN_ID },
            null, null, cacheTables, dataAdjuster, null,
            filter_counter =>
            {
                var dbAccess = GetDbAccess(arguments);
                var pLink = link == null ? null : dbAccess.CreateParameter("link", link);
                var pLinkUnique = linkUnique == null || !hasCCUnique
                    ? null
                    : dbAccess.CreateParameter("linkUnique", linkUnique);
                // Each line is switched off by a leading SQL line comment "--" when its parameter
                // is null. With a link only, just the CloseCode line stays active. With a unique
                // value only, the second line stays without "and". With both, the lines are joined
                // by "and".
                string condition = $@"
            {(pLink == null ? "--" : "")}data.""{ToSrv(dataAdjuster.CloseCode)}"" = {(pLink != null ? dbAccess.GetParameterPlaceholder(pLink.ParameterName) : null)}
            {(pLinkUnique == null ? "--" : pLink == null ? "" : "and ")}data.""{ToSrv(dataAdjuster.CloseCodeUnique)}"" = {(pLinkUnique != null ? dbAccess.GetParameterPlaceholder(pLinkUnique.ParameterName) : null)}
";
                // The parameter array may hold nulls here, matching the lines that were commented
                // out above.
                return Tuple.Create(condition, new[] { pLink, pLinkUnique });
            }, cancellationToken).ConfigureAwait(false);

        // Only the first cell of the first row is used, read through its string form. A missing
        // table, column or row, or text that does not parse as a long, all yield -1.
        var id = outcome.Data.Tables.Count <= 0
                 || outcome.Data.Tables[0].Columns.Count <= 0
                 || outcome.Data.Tables[0].Rows.Count <= 0
                 || !long.TryParse(outcome.Data.Tables[0].Rows[0][0]?.ToString(), out var result)
            ? -1 // -1 - не найден
            : result;

        return id;
    }

    /// <summary>
    /// Copies checked values from tableMarked into the client data table. The rows are bulk-loaded
    /// into a temporary table, and one UPDATE then joins against it. An empty DataTable returns
    /// before any connection is opened.
    /// </summary>
    public async Task MarkRecordsAsync(CommandArguments arguments, 
        CacheTables cacheTables, DocumentListAdjuster dataAdjuster,
        string columnChecked, DataTable tableMarked, CancellationToken cancellationToken)
    {
        if (tableMarked.Rows.Count == 0)
            return;
        
        var data = cacheTables.ClientDataTableName;
        // One connection is kept for the whole method because a temp table is visible only on the
        // session that created it. The create, bulk write and update must therefore run in this
        // order on cn.
        var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
        try
        {
            var sourceColumns = tableMarked.GetColumnsDeclarationPg(false);
            DbUtilities.ExtractSchemaName(data, out var _, out var tableName);
            // The temp table name adds a random hex suffix to the data table's name without its
            // schema, so concurrent calls on the same cache table do not collide.
            var tmpTableName = $"tmp_{tableName}_{Utils.GetULink31():x}";
            var script = $"create temp table {tmpTableName} ({string.Join(",\n  ", sourceColumns.Values.ToArray())});";
            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, script, cancellationToken)
                .ConfigureAwait(false);
            // The bulk write fills the temp table whose columns were declared from this same
            // DataTable, so column names and types line up.
            await GetDbAccess(arguments).WriteToServerAsync(arguments, cn, tableMarked, tmpTableName, cancellationToken).ConfigureAwait(false);

            var sb = new StringBuilder();
            var closeCode = dataAdjuster.CloseCode;
            var closeCodeUnique = dataAdjuster.CloseCodeUnique;
            var hasCCUnique = !string.IsNullOrEmpty(dataAdjuster.CloseCodeUnique);

            // Temp-table columns are used as given, while data-table columns go through ToSrv. In
            // SQL, "and" binds tighter than "or". So when a unique column exists, a temp row with
            // a null unique value matches by CloseCode, and a temp row with a non-null unique
            // value matches by the unique column only.
            sb.Append($@"
update {data} data
  set ""{columnChecked}"" = tmp.""{columnChecked}""
  from (select ""{closeCode}""{(hasCCUnique ? ", \"" + closeCodeUnique + "\"" : "")}, ""{columnChecked}""
          from {tmpTableName} tmp
        ) tmp
  where
    {(hasCCUnique
        ? $@"tmp.""{closeCodeUnique}"" is null and tmp.""{closeCode}""=data.""{ToSrv(closeCode)}"" or 
    tmp.""{closeCodeUnique}"" is not null and tmp.""{closeCodeUnique}""=data.""{ToSrv(closeCodeUnique)}"""
        : $"tmp.\"{closeCode}\"=data.\"{ToSrv(closeCode)}\"")};\n");

            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, sb.ToString(), cancellationToken)
                    .ConfigureAwait(false);
        }
        finally
        {
            // Disposing the connection also ends the session, which takes the temp table with it.
            if (cn != null) await cn.DisposeAsync();
        }
    }

    /// <summary>
    /// Sets the checked flag to 1 for checkedIds and to 0 for uncheckedIds in one batch of up to
    /// two UPDATE statements. Nothing runs when both arrays are null or empty.
    /// </summary>
    public async Task MarkRecordsAsync(CommandArguments arguments, CacheTables cacheTables, string columnChecked,
        string columnCheckedOrder, long[] checkedIds, long[] uncheckedIds, bool withFilter, CancellationToken cancellationToken)
    {
        if ((checkedIds == null || checkedIds.Length == 0) &&
            (uncheckedIds == null || uncheckedIds.Length == 0))
            return;

        var data = cacheTables.ClientDataTableName;
        var filter_counter = cacheTables.ClientDataFilterCounterTableName;
        StringBuilder sb = new();
        // p1 and p0 are both passed to the execute call; either may stay null when its array is
        // empty.
        DbParameter p1 = null, p0 = null;
        string sqlCheckedOrder = null;
        if (checkedIds != null && checkedIds.Length > 0)
        {
            p1 = GetDbAccess(arguments).CreateParameter("p1", checkedIds);
            if (!string.IsNullOrEmpty(columnCheckedOrder))
            {
                var pPlaceholder1 = GetDbAccess(arguments).GetParameterPlaceholder(p1.ParameterName);
                // Newly checked rows get order numbers above the current maximum, ranked by id
                // among the checked ids that pass the filter. For example, with a maximum order of
                // 5 and checkedIds [30, 10, 20], the rows receive 6, 7 and 8 for ids 10, 20 and
                // 30. An empty table counts as maximum 0 through coalesce.
                sqlCheckedOrder = $",\n    \"{columnCheckedOrder}\" = (select rn.rn\n" +
                                  $"                                from (select rn.{COLUMN_ID},\n" +
                                  $"                                             row_number() over(order by rn.{COLUMN_ID}) as rn\n\t\t\t\t\t                  from {data} rn\n" +
                                  $"                                      where {COLUMN_ID} = any ({pPlaceholder1})\n" +
                                  $"                                            {(withFilter ? $@"and {ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})" : "")}\n" +
                                  $"                                      ) rn\n" +
                                  $"                                 where rn.{COLUMN_ID} = {data}.{COLUMN_ID}\n" +
                                  $"                                ) + coalesce((select max(tmax.\"{columnCheckedOrder}\") from {data} tmax), 0)";
            }

            // Update appends its statement to sb at once, using sqlCheckedOrder as it is at this
            // moment. The reassignment below therefore does not affect the checked statement.
            Update(1, p1);
        }

        if (uncheckedIds != null && uncheckedIds.Length > 0)
        {
            if (!string.IsNullOrEmpty(columnCheckedOrder))
            {
                // Unchecked rows have their order reset to 0.
                sqlCheckedOrder = ",\n    \"" + columnCheckedOrder + "\" = 0";
            }

            p0 = GetDbAccess(arguments).CreateParameter("p0", uncheckedIds);
            Update(0, p0);
        }

        // No connection is passed in, so the whole batch goes out as a single command text
        // carrying both parameters.
        await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, null, null, CommandType.Text, sb.ToString(), cancellationToken, p1, p0)
            .ConfigureAwait(false);

        // Local function that appends one UPDATE for the given mark value. It reads sb,
        // sqlCheckedOrder, withFilter and the table names from the enclosing method, so it must be
        // called after those are set.
        void Update(int mark, DbParameter pIds)
        {
            var pPlaceholder = GetDbAccess(arguments).GetParameterPlaceholder(pIds.ParameterName);
            sb.Append($@"update {data}
  set ""{columnChecked}"" = {mark}{sqlCheckedOrder}
  where {COLUMN_ID} = any ({pPlaceholder})
{(withFilter ? $"        and {ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})\n" : "")};
");
        }
    }

    /// <summary>
    /// Updates the checked column of a single record; the new value is the expression the db access
    /// resolves from the ccheckedvalue reference built with the check-order column name.
    /// </summary>
    public async Task MarkRecordsAsync(CommandArguments arguments, 
        CacheTables cacheTables, string columnChecked,
        string columnCheckedOrder, long recordId, CheckingMode mode, 
        bool withFilter,
        CancellationToken cancellationToken)
    {
        var data = cacheTables.ClientDataTableName;
        var filter_counter = cacheTables.ClientDataFilterCounterTableName;
        // Обновляем стартовую запись
        string whereExpr = $@"
  where {COLUMN_ID} = {GetDbAccess(arguments).GetParameterPlaceholder("recordId")}
        {(withFilter ? $"and {ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})\n" : "")}";
        // The placeholder is built from the name "recordId", which must match the name of the
        // parameter created below for binding to succeed.
        var sb = new StringBuilder($@"update {data}
   set ""{columnChecked}"" = {GetDbAccess(arguments).ResolveReference($"ccheckedvalue({columnCheckedOrder})")}
       {whereExpr};");

        var parameter = GetDbAccess(arguments).CreateParameter("recordId", recordId);
        await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, null, null, CommandType.Text, sb.ToString(), cancellationToken, parameter)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Returns one row of sums for the requested columns, optionally limited to the current filter
    /// and to checked rows. A performance counter wraps the whole run, and one connection serves
    /// the schema read and the query.
    /// </summary>
    public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(CommandArguments arguments,
        TableSchema tableSchema, TableSchema tableSchemaNocache, CacheTables cacheTables,
        DocumentListAdjuster dataAdjuster, string[] columns, string columnChecked, string columnCheckedOrder,
        bool checkedOnly, bool withFilter, int[] exLinks, CancellationToken cancellationToken)
    {
        using (new DebugPerformanceCounter(false, true, $"#######  ListCacheAdapter. CalculateSummaries"))
        {   
            var closeCode = dataAdjuster.CloseCode;
            var closeCodeUnique = dataAdjuster.CloseCodeUnique;
            var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            try
            {
                var records_new = cacheTables.RecordsNewTableName;
                var nocache = cacheTables.NocacheTableName;
                var data = cacheTables.ClientDataTableName;
                var filter_counter = cacheTables.ClientDataFilterCounterTableName;
                
                // Without a supplied schema, the schema is read from the records-new table on this
                // connection.
                tableSchema ??= tableSchema = await GetTableSchemaAsync(arguments, cn, null, records_new, cancellationToken).ConfigureAwait(false);
                
                var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
                // Cache and data rows are joined on the unique close code when the adjuster has
                // one, otherwise on CloseCode. The nocache table uses the unique column only if
                // that table exists and its schema contains it.
                var mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;
                var hasCCUniqueNocache = nocache != null && tableSchemaNocache != null && hasCCUnique &&
                                     tableSchemaNocache.Contains(closeCodeUnique);
                var nocacheMergingColumn = hasCCUniqueNocache ? closeCodeUnique : closeCode;

                // The exLinks parameter is created only for a non-empty array; it is used inside
                // the union text and passed again when the query executes.
                var pExLinks = exLinks == null || exLinks.Length == 0
                    ? null
                    : GetDbAccess(arguments).CreateParameter("exLinks", exLinks);
                
                var union = await GetCacheTablesUnionAsync(arguments, cn, null, cacheTables, tableSchemaNocache,
                    closeCode, closeCodeUnique, nocacheMergingColumn, pExLinks, cancellationToken).ConfigureAwait(false);

                var sColumns = GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType, closeCode, closeCodeUnique,
                    columnChecked, columnCheckedOrder,
                    columns, false, out var containsDataColumns, null, null);
                   // Сформируем список суммирующих колонок
                var sumColumns = columns
                    .Where(c => c != null && !c.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) &&
                                !c.Equals(closeCode, StringComparison.OrdinalIgnoreCase) &&
                                !c.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase) &&
                                (c.Equals(columnChecked, StringComparison.OrdinalIgnoreCase) || tableSchema.Contains(c) ||
                                 (tableSchemaNocache != null && tableSchemaNocache.Contains(c))))
                    .Aggregate((string) null,  (current, c) =>
                    {
                        var fixedColumnName = ColumnNameFixer.FixColumnNameCase(c);
                        var isChecked = fixedColumnName.Equals(columnChecked, StringComparison.OrdinalIgnoreCase);
                        // The checked column is summed as "case when = 1 then 1 end", which counts
                        // checked rows. With no row checked, that sum is NULL rather than 0.
                        return
                            $"{current}sum({(isChecked ? $"case when data.\"{fixedColumnName}\"=1 then 1 end" : $"data.\"{fixedColumnName}\"")}) as \"{fixedColumnName}\", ";
                    })?.TrimEnd(' ', ',');

                var sbWhere = new StringBuilder();
                if (withFilter)
                {
                    sbWhere.Append($@"
                data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})");
                }

                // The filter and checked conditions are joined with "and"; either may be absent,
                // leaving sbWhere empty.
                if (checkedOnly)
                {
                    if (sbWhere.Length > 0) sbWhere.Append(" and");
                    sbWhere.Append($@"
                data.""{columnChecked}"" = 1");
                }

                var sb = new StringBuilder();
                // containsDataColumns, set by GetDataColumns, chooses whether values must come
                // from the cache-table union or are all present in the client data table.
                if (containsDataColumns)
                {
                    // The union is joined to the filtered data rows on mergingColumn, so only rows
                    // passing the filter and checked conditions are summed. Lines whose part is
                    // not needed start with "--" and become SQL comments. This includes the
                    // "where" line when sbWhere is empty, and the filter column when there is no
                    // condition.
                    sb.Append($@"
select {sumColumns}
from (
    select {sColumns}
    from ({union}
         ) d
         join (
            select
                data.{COLUMN_ID}
              , data.""{ToSrv(closeCode)}"" as ""{closeCode}""
              {(hasCCUnique ? ", " : "--")}data.""{ToSrv(closeCodeUnique)}"" as ""{closeCodeUnique}""
              {(sbWhere.Length > 0 ? ", " : "--")}data.{ToSrv("filter")}
              {(!string.IsNullOrEmpty(columnChecked) ? ", " : "--")}data.""{columnChecked}""
            from {data} data
            {(sbWhere.Length > 0 ? "" : "--")}where {sbWhere}
         ) data on d.""{mergingColumn}"" = data.""{mergingColumn}""
) data;
");
                }
                else
                {
                    // When every requested column lives in the data table, the sums are taken from
                    // it directly with the same optional conditions.
                    sb.Append($@"
select {sumColumns}
from {data} data
{(sbWhere.Length > 0 ? "" : "--")}where {sbWhere};
");
                }

                SchemableRelationalOutcome result = new();
                // The reader is consumed fully into result before being disposed, and the
                // connection is disposed only after that.
                var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, cn, CommandType.Text,
                    sb.ToString(), 1, cancellationToken, pExLinks).ConfigureAwait(false);
                try
                {
                    await result.ReadAsync(dataReader, token: cancellationToken).ConfigureAwait(false);
                }
                finally
                {
                    if (dataReader != null) await dataReader.DisposeAsync();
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
