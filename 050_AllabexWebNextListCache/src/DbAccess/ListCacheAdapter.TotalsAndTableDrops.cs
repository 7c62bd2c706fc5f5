/*
 * Builds and runs PostgreSQL SQL against the per-session cache tables of a list cache. It writes a
 * one-column table of link values, computes totals and subtotals over cached records, and drops
 * tables when a session ends. Each method gets its connection from GetDbAccess(arguments),
 * assembles SQL text in a StringBuilder, executes it, and disposes what it opened in finally.
 * CalculateTotalsAsync joins the union from GetCacheTablesUnionAsync to the client data table on a
 * merging column. With grouping, it uses window functions and grouping sets to return data rows,
 * nested subtotal rows and a grand total in one result.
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
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using static Allabex.DbClient.DbUtilities;

namespace Allabex.WebNext.ListCache.DbAccess
{
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        public async Task<List<string>> WriteLinksAsync(CommandArguments arguments, string tableName, ColumnSchema schema, List<string[]> values, List<string> links, CancellationToken cancellationToken)
        {
            // Only one of the two inputs is needed. values takes priority, and the exception is
            // thrown only when both are null.
            if (values == null && links == null) throw new ArgumentNullException(nameof(links));
            var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            try
            {
                var sb = new StringBuilder();
                // The table gets exactly one column, named and typed from schema. The create
                // statement has no "if not exists", so it runs against a table name that is not
                // yet in use.
                sb.Append($@"
create unlogged table {tableName} (""{schema.ColumnName}"" {schema.ColumnName.GetColumnPgType(schema.DataType2, schema.DefaultValue)});
");
                await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);

                // A one-column TableSchema lets CreateDataTableBySchema build a DataTable whose
                // shape matches the table just created, so the bulk write can map the column.
                var tableSchema = new TableSchema()
                {
                    [schema.ColumnName] = schema
                };
                var dataTable = DataReaderExtender.CreateDataTableBySchema(tableSchema);

                // With values, the link is the element at index 1 of each array. Otherwise links
                // is used as is.
                var source = (values == null ? links : values.Select(value => value[1]));
                var result = new List<string>();

                // Distinct drops repeated strings, and null or empty entries are skipped. For
                // example, ["a", "", "a", "b"] writes the rows a and b and returns ["a", "b"].
                foreach (var link in source.Distinct())
                {
                    if (!string.IsNullOrEmpty(link))
                    {
                        // Each string is converted to the CLR type of schema.DataType2, such as
                        // Int32 for "42". A string that cannot be converted throws here, before
                        // anything is bulk-written.
                        dataTable.Rows.Add(Convert.ChangeType(link, Type.GetTypeCode(schema.DataType2)));
                        result.Add(link);
                    }
                }
                await GetDbAccess(arguments).WriteToServerAsync(arguments, cn, dataTable, tableName, cancellationToken).ConfigureAwait(false);
                // The returned list holds exactly the values written, in first-seen order, so
                // callers know which links went into the table.
                return result;
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }

        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(
            CommandArguments arguments,
            TableSchema tableSchema,
            TableSchema tableSchemaNocache,
            CacheTables cacheTables,
            DocumentListAdjuster dataAdjuster,
            Dictionary<string, bool> groupingColumns,
            string[] sumColumns,
            string columnChecked,
            string columnCheckedOrder,
            bool withFilter,
            int[] exLinks,
            CancellationToken cancellationToken)
        {
            var sb = new StringBuilder();
            var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            try
            {
                var result = new SchemableRelationalOutcome();

                var records_new = cacheTables.RecordsNewTableName;
                var nocache = cacheTables.NocacheTableName;
                var data = cacheTables.ClientDataTableName;
                var filter_counter = cacheTables.ClientDataFilterCounterTableName;

                // When the caller passes no schema, it is read from the records_new table on the
                // same connection.
                tableSchema ??= await GetTableSchemaAsync(arguments, cn, null, records_new, cancellationToken).ConfigureAwait(false);

                string closeCode = dataAdjuster.CloseCode;
                string closeCodeUnique = dataAdjuster.CloseCodeUnique;
                bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
                // Rows are matched on closeCodeUnique when it is set, and on closeCode otherwise.
                string mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;

                // The nocache side uses the unique code only when a nocache table and its schema
                // exist and that schema actually has the column. Otherwise it falls back to
                // closeCode.
                bool hasCCUniqueNocache = nocache != null && tableSchemaNocache != null && hasCCUnique && tableSchemaNocache.Contains(closeCodeUnique);
                string nocacheMergingColumn = hasCCUniqueNocache ? closeCodeUnique : closeCode;

                // The parameter is created only for a non-empty exLinks array. The same object, or
                // null, is passed both to the union builder and to the final query execution.
                var pExLinks = (exLinks != null && exLinks.Length > 0 ? GetDbAccess(arguments).CreateParameter("exLinks", exLinks) : null);

                var union = await GetCacheTablesUnionAsync(arguments, cn, null, cacheTables, tableSchemaNocache, closeCode, closeCodeUnique, nocacheMergingColumn, pExLinks, cancellationToken).ConfigureAwait(false);

                var allColumns = new List<string>();
                var grColumns = new List<string>();
                var totalColumns = new List<string>();
                if (groupingColumns != null)
                {
                    foreach (var pair in groupingColumns)
                    {
                        // Names are case-normalized and de-duplicated. Only pairs whose value is
                        // true become total columns, in dictionary order.
                        string col = pair.Key.FixColumnNameCase();
                        if (!allColumns.Contains(col)) allColumns.Add(col);
                        if (!grColumns.Contains(col)) grColumns.Add(col);
                        if (pair.Value)
                        {
                            totalColumns.Add(col);
                        }
                    }
                }

                var ls = new List<string>();
                foreach (var column in sumColumns)
                {
                    string col = column.FixColumnNameCase();
                    if (!ls.Contains(col)) ls.Add(col);
                }

                // sumColumns is replaced by its normalized, de-duplicated form, so each later sum
                // appears once.
                sumColumns = ls.ToArray();
                foreach (var col in sumColumns)
                {
                    if (!allColumns.Contains(col)) allColumns.Add(col);
                }

                bool containsDataColumns;
                string sColumns = GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType,
                                                 closeCode, closeCodeUnique, columnChecked, columnCheckedOrder, allColumns.ToArray(), false, out containsDataColumns);
                // When GetDataColumns reports that the requested columns carry no data, an empty
                // outcome is returned and no query runs.
                if (!containsDataColumns)
                {
                    return result; /* пустышка, когда запрашиваемые колонки не содержат данных. для ускорения страницы промежуточной стоимости (без промежуточных данных) */
                }

                var sbWhere = new StringBuilder();
                // The filter restricts rows to those whose filter value equals the single value
                // stored in the filter counter table.
                if (withFilter)
                {
                    sbWhere.Append($@"
                                data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})");
                }

                if (!string.IsNullOrEmpty(columnChecked))
                {
                    // The checked condition is added only if at least one row (under the same
                    // filter) has the checked column equal to 1. When nothing is checked, every
                    // row counts instead of none.
                    var o = await GetDbAccess(arguments).ExecuteScalarAsync(
                        arguments, cn, null, CommandType.Text,
                        @$"select count(*) from {data} where ""{EscapeIdentifier(columnChecked)}"" = 1" +
                        (withFilter ? $" and {ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})" : ""), cancellationToken).ConfigureAwait(false);
                    if (Convert.ToInt32(o) > 0)
                    {
                        if (sbWhere.Length > 0) sbWhere.Append(" and");
                        sbWhere.Append($@"
                                data.""{EscapeIdentifier(columnChecked)}"" = 1");
                    }
                }

                if (grColumns.Count == 0)
                {
                    if (sumColumns.Length == 0)
                    {
                        // With no groups and no sums, only a row count over the client data table
                        // is needed, so the union is not read.
                        sb.Append($@"
select count(*) as __count
from {data} data
{(sbWhere.Length > 0 ? $"where {sbWhere}" : "")};");
                    }
                    else
                    {
                        // Each sum column becomes a prefixed output column followed by a comma.
                        // The trailing count(*) closes the list, so no comma trimming is needed.
                        string sSumColumns = sumColumns.Aggregate(null as string, (s, c) => $@"{s}
    sum(""{EscapeIdentifier(c)}"") as ""{SummaryBuilder.PREFIX_COL_SUM}{EscapeIdentifier(c)}"", ");

                        sb.Append($@"
select {sSumColumns}
    count(*) as __count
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
              {(!string.IsNullOrEmpty(columnChecked) ? ", " : "--")}data.""{EscapeIdentifier(columnChecked)}""
            from {data} data
            {(sbWhere.Length > 0 ? "" : "--")}where {sbWhere}
         ) data on d.""{mergingColumn}""=data.""{mergingColumn}""
) data;
");
                    }
                }
                else
                {
                    // The inner query has already summed each column per group under the prefixed
                    // name. The outer grouping sets therefore sum those partial sums and add up
                    // the per-group counts.
                    string sSumColumns = sumColumns.Aggregate(null as string, (s, c) => $@"{s}
    sum(""{SummaryBuilder.PREFIX_COL_SUM}{EscapeIdentifier(c)}"") as ""{SummaryBuilder.PREFIX_COL_SUM}{EscapeIdentifier(c)}"", ");
                    sSumColumns += @"
    sum(__count) as __count";

                    /* totalColumns переделаем в gr_totals, чтобы указать через них списки групп */
                    /* сгруппируем список поэлементно - каждая следующая группа разворачивается со всеми предыдущими */
                    var gr_totals = new List<List<string>>(totalColumns.Count);
                    // Each total column is added to the first n lists, and n shrinks by one each
                    // time. For total columns A, B, C this gives [[A,B,C],[A,B],[A]], so
                    // gr_total_1 is the finest subtotal and the last one is the coarsest.
                    int n = totalColumns.Count;
                    foreach (var totalColumn in totalColumns)
                    {
                        for (int i = 0; i < n; i++)
                        {
                            if (i >= gr_totals.Count) gr_totals.Add(new List<string>());
                            gr_totals[i].Add(totalColumn);
                        }
                        n--;
                    }

                    var s_groups = new List<string>(groupingColumns?.Count ?? 0);
                    if (groupingColumns != null)
                    {
                        foreach (var pair in groupingColumns)
                        {
                            string col = pair.Key.FixColumnNameCase();
                            /* формируем групповые части */
                            if (pair.Value)
                            {
                                /* колонка и в группах и в данных: показываем для __rn и для текущей группы, скрываем для более высоких) */
                                int igt = 1;
                                // A total column at position p is contained in the first (count
                                // minus p) lists. Because of that, igt counting up from 1 over the
                                // matching lists yields exactly gr_total_1 to gr_total_k. With A,
                                // B, C, column C is shown at level 1 only, and A at levels 1 to 3.
                                s_groups.Add(@$"
    /* {EscapeComment(col)} выводим в данных и подытогах */
    case
        when grouping(__rn) = 0{gr_totals.Where(c => c.Contains(col)).Aggregate(null as string, (s, c) => $@"{s}
          or grouping(gr_total_{igt++}) = 0")}
        then max(""{EscapeIdentifier(col)}"")
    end as ""{EscapeIdentifier(col)}""");
                            }
                            else
                            {
                                /* не по всем итогам, заменяем итоговые строки по всем итогам */
                                s_groups.Add(@$"
    /* {EscapeComment(col)} выводим в данных, не выводим в подытогах */
    case
        when grouping(__rn) = 0 then max(""{EscapeIdentifier(col)}"")
    end as ""{EscapeIdentifier(col)}""
");
                            }
                        }
                    }

                    // если нет total - используем __rn, иначе изменяем столбец под каждый total и отображаем только в данных, не в агрегатах

                    int igt1 = 1; /* индексы gr_total_1, gr_total_2, ... */
                    // Each index is advanced inside its own interpolated aggregate. Separate
                    // counters keep every fragment numbering from 1 independently of the others.
                    int igt2 = 1;
                    int igt3 = 1;

                    int idt1 = 1; /* индексы dr_total_1, dr_total_2, ... */
                    int idt2 = 1;
                    int idt3 = 1;

                    // Grouping over __rn and all m gr_total columns sets every bit only for the
                    // empty grouping set. For m = 2 that value is 2^3 - 1 = 7, so only the grand
                    // total row gets a null __orders.
                    sb.Append(@$"
select
    /* глобальный итог с __orders = null */
    case
        when grouping(__rn{gr_totals.Aggregate(null as string, (s, c) => $@"{s}, gr_total_{igt2++}")}) = power(2, {gr_totals.Count + 1}) - 1 then null else max(__rn)
    end as __orders,

    case {gr_totals.Aggregate(null as string, (s, c) => $@"{s}
        when grouping(gr_total_{igt1}) = 0 then {igt1++}")}
        when grouping(__rn) = 0 then 0
        else 9999
    end as __subtotal,
    {s_groups.Aggregate(null as string, (s, c) => s + c + ",")}
    {sSumColumns}

from (
    select *{gr_totals.Aggregate(null as string, (s, c) => $@"{s},
        sum(case when dr_total_{idt1}=dr_total_{idt1}_lag then 0 else 1 end) over(order by __rn) as gr_total_{idt1++}")}

    from (
        select *
        from (
            select *{gr_totals.Aggregate(null as string, (s, c) => $@"{s},
                lag(dr_total_{idt2}, 1, dr_total_{idt2}) over (order by __rn) as dr_total_{idt2++}_lag")}
            from (
                select " + grColumns.Aggregate(null as string, (s, c) => s + "\n                    \"" + EscapeIdentifier(c) + "\",") + $@"
                    {sumColumns.Aggregate(null as string, (s, c) => $@"{s}
                    sum(""{EscapeIdentifier(c)}"") as ""{SummaryBuilder.PREFIX_COL_SUM}{EscapeIdentifier(c)}"", ")}
                    count(*) as __count,

                    row_number() over(order by " + grColumns.Select(c => "\"" + EscapeIdentifier(c) + "\"").Aggregate((s, c) => s + ",\n                                               " + c + " nulls first") + $@"
                                     ) as __rn{(gr_totals.Count == 0 ? null : ",")}

                    /* далее по количеству итогов */
                    {gr_totals.Aggregate(null as string, (s, c) => $@"{s}

                    /* для итога по {EscapeComment(string.Join(", ", c))}*/
                    dense_rank() over(order by {c.Select(c2 => "\"" + EscapeIdentifier(c2) + "\"").Aggregate((s2, c2) => s2 + ",\n                                               " + c2 + " nulls first")}
                                     ) as dr_total_{idt3++},")?.TrimEnd(' ', ',')}

                from (
                    select {sColumns}
                    from ({union}
                         ) d
                         {(sbWhere.Length > 0 ? "" : "/*")}
                         join (
                            select
                                  data.{COLUMN_ID}
                                , data.""{ToSrv(closeCode)}"" as ""{closeCode}""
                                {(hasCCUnique ? ", " : "--")}data.""{ToSrv(closeCodeUnique)}"" as ""{closeCodeUnique}""
                                , data.{ToSrv("filter")}
                                {(!string.IsNullOrEmpty(columnChecked) ? ", " : "--")}data.""{EscapeIdentifier(columnChecked)}""
                            from {data} data
                            where {sbWhere}
                         ) data on d.""{mergingColumn}""=data.""{mergingColumn}""
                         {(sbWhere.Length > 0 ? "" : "*/")}
                ) data
                group by " + grColumns.Select(c => "\"" + EscapeIdentifier(c) + "\"").Aggregate((s, c) => s + ",\n                         " + c) + @"
            ) d
        ) d
    ) d
) d
group by grouping sets (
     (__rn) /* данные по всем полям */" + gr_totals.Aggregate(null as string, (s, c) => $@"{s}
    ,(gr_total_{igt3++}) /* группа по {EscapeComment(string.Join(", ", c))} */") + @"
    ,() /* общий итог */
)
order by __orders nulls last, /* глобальный итог вниз*/
         __subtotal;
");
                }

                // pExLinks is passed again here because the union text placed in the query may
                // reference it.
                var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, cn, CommandType.Text, sb.ToString(), 1, cancellationToken, pExLinks).ConfigureAwait(false);
                try
                {
                    await result.ReadAsync(dataReader, null, cancellationToken).ConfigureAwait(false);
                    return result;
                }
                finally
                {
                    if (dataReader != null) await dataReader.DisposeAsync();
                }
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }

        /// <summary>
        /// The public overload passes no connection, and the shared helper receives it unchanged.
        /// </summary>
        public async Task DropTablesAsync(CommandArguments arguments, string[] tables, CancellationToken cancellationToken)
        {
            await DropTablesAsync(arguments, null, tables, cancellationToken).ConfigureAwait(false);
        }

        private async Task DropTablesAsync(CommandArguments arguments, DbConnection cn, IEnumerable<string> tables, CancellationToken cancellationToken)
        {
            var sb = new StringBuilder();
            foreach (string table in tables)
            {
                // Each table gets its own "drop table if exists" statement, so names that do not
                // exist are skipped. All statements are sent as one batch.
                sb.AppendLine($"drop table if exists {table};");
            }
            // An empty table list sends no command at all.
            if (sb.Length > 0)
            {
                await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);
            }
        }

        private async Task FinalizeSessionAsync(CommandArguments arguments, DbConnection cn, string dbSchema, string sessionId, CancellationToken cancellationToken)
        {
            // The CacheTables instance is built only to derive the session's table names from
            // dbSchema and sessionId.
            var cacheTables = new CacheTables(DataSourceTypes.None, dbSchema, null, sessionId);
            // The session tables are dropped before the session row is marked ended. Both steps
            // use the connection passed in.
            await DropTablesAsync(arguments, cn, cacheTables.SessionTables, cancellationToken).ConfigureAwait(false);
            var sb = new StringBuilder();
            sb.Append($@"
update ls_sessions
    set end_time = {DateTime.Now.ToDbAwareString(arguments.DataSourceType)}
    where session = {sessionId.ToDbAwareString()};
");
            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);
        }

        private static string EscapeIdentifier(string name)
        {
            // Doubling each double quote lets the name sit inside a quoted identifier, for example
            // a"b becomes "a""b". A null name returns null.
            return name?.Replace("\"", "\"\"");
        }

        private static string EscapeComment(string text)
        {
            return text?.Replace("*/", "* /").Replace("/*", "/ *");
        }
    }
}
