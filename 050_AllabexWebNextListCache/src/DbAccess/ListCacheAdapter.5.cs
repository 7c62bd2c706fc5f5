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
    /// Выборка данных из кэша
    /// </summary>
    public async Task<SchemableRelationalOutcome> GetDataAsync(CommandArguments arguments, TableSchema tableSchema,
        TableSchema tableSchemaNocache, string[] columns, string columnChecked, string columnCheckedOrder,
        bool withFilter, int? checkedValue, string srcLinksTableName,
        CacheTables cacheTables, DocumentListAdjuster dataAdjuster, long offset, int limit,
        int[] exLinks, CancellationToken cancellationToken)
    {
        var data = cacheTables.ClientDataTableName;
        
        var sbWhere = new StringBuilder();
        // A null or empty exLinks means no parameter is made and no exclusion clause is added. The
        // null value is still passed to the execute call below.
        var pExLinks = exLinks == null || exLinks.Length == 0
            ? null
            : GetDbAccess(arguments).CreateParameter("exLinks", exLinks);
        if (withFilter)
        {
            // The filter column is compared with the single value in the filter counter table.
            // Only rows tagged with the current filter pass.
            sbWhere.Append($"        {data}.{ToSrv("filter")} = (select {ToSrv("value")} from {cacheTables.ClientDataFilterCounterTableName})");
        }
        if (checkedValue.HasValue)
        {
            if (sbWhere.Length > 0) sbWhere.Append("\n        and ");
            sbWhere.Append($"{data}.\"{columnChecked}\" = {checkedValue}");
        }
        if (pExLinks != null)
        {
            if (sbWhere.Length > 0) sbWhere.Append("\n        and ");
            // Rows with no close code are kept. Otherwise a row is kept only when its close code
            // differs from every value in the exLinks array.
            sbWhere.Append($"({data}.\"{ToSrv(dataAdjuster.CloseCode)}\" is null or {data}.\"{ToSrv(dataAdjuster.CloseCode)}\" <> all({GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName)}))");
        }

        string queryLinks;
        // When no filter applies, "--" turns the rest of the line into an SQL comment. This works
        // because limitOffset starts with a newline, so the limit clause is still read by the
        // database.
        var condition = sbWhere.Length == 0 ? "--" : $"where {sbWhere}\n    ";
        // The limit clause is added only when paging was asked for. A limit of 0 or less becomes
        // "limit NULL", which means no limit. For example, offset 40 with limit 0 gives "limit
        // NULL offset 40", that is, every row from the 41st on.
        var limitOffset = offset != 0 || limit != 0
            ? $@"
  limit {(limit > 0 ? $"{limit}" : "NULL")} offset {(offset > 0 ? $"{offset}" : "0")}"
            : "";
        if (string.IsNullOrEmpty(srcLinksTableName))
        {
            queryLinks = $@"
select {GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType, dataAdjuster.CloseCode,
                    dataAdjuster.CloseCodeUnique, columnChecked, columnCheckedOrder, columns, false,
                    out var containsDataColumns, "data", null)}
   from {data} data
   {condition}{limitOffset}
";
        }
        else
        {
            // JOIN
            var sbWhere1 = new StringBuilder();
            var sbUnion = new StringBuilder();
            
            var nocache = cacheTables.NocacheTableName;
            var records_new = cacheTables.RecordsNewTableName;

            var union = sbUnion.ToString().TrimEnd('\n');
            // The union over the new-records and nocache tables is built only when those tables
            // exist. Otherwise the joined subquery gets the empty text from sbUnion.
            if (TablesExists(records_new, nocache))
            {
                union = $"\n    {await GetCacheTablesUnionAsync(arguments, null, null, cacheTables, tableSchemaNocache,
                    dataAdjuster.CloseCode, dataAdjuster.CloseCodeUnique, true)}";
            }
            var filter_counter = cacheTables.ClientDataFilterCounterTableName;
            if (withFilter)
            {
                sbWhere1.Append($"        data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})");
            }
            if (checkedValue.HasValue)
            {
                if (sbWhere1.Length > 0) sbWhere1.Append("\n        and ");
                sbWhere1.Append($"data.\"{columnChecked}\" = {checkedValue}");
            }
            if (pExLinks != null)
            {
                if (sbWhere1.Length > 0) sbWhere1.Append("\n        and ");
                sbWhere1.Append($"(data.\"{ToSrv(dataAdjuster.CloseCode)}\" is null or data.\"{ToSrv(dataAdjuster.CloseCode)}\" <> all({GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName)}))");
            }

            condition = sbWhere1.Length == 0 ? "--" : $@"where {sbWhere1}";
            var isOraResult = GetDbAccess(arguments) is OracleDbAccess;
            // Oracle has no boolean literal, so the always-false predicate (0=1) stands in for
            // false. PostgreSQL uses the literal directly.
            var forceBoolOracle = isOraResult ? "(0=1)" : "false";
            var forceBoolPostgreSql = "false";
            
            queryLinks = $@"
select {GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType, dataAdjuster.CloseCode,
        dataAdjuster.CloseCodeUnique, columnChecked, columnCheckedOrder, columns, includeId: false,
        out var containsDataColumns, "src", "datasource", columnChecked)}
  from (
        select
            data.* /*код*/
          , {(isOraResult ? forceBoolOracle : forceBoolPostgreSql)} as ""{ColumnNameConstants.Invisible}""
        from {data} data
    ) as src
    left join ({union}
        ) as datasource
           on {GetDataSourceJoinOn("src", "datasource", dataAdjuster.CloseCode, dataAdjuster.CloseCodeUnique, cacheTables.OriginDataSourceType, true, true)}
 {condition}{limitOffset}
;";
        }
        
        var queries = new []{queryLinks};

        SchemableRelationalOutcome result = new();
        var connection = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken);
        try{
            // All queries run as one batch. 72000 is passed as the command timeout.
            var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, connection, CommandType.Text, string.Join("\n", queries),
                72000, cancellationToken, pExLinks);
            try {
                await result.ReadAsync(dataReader, token: cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                // The reader is disposed before the connection, which is released in the outer
                // finally.
                if (dataReader != null) await dataReader.DisposeAsync();
            }
        }
        finally
        {
            if (connection != null) await connection.DisposeAsync();
        }

        return result;
    }

    public async Task<SchemableRelationalOutcome> GetDataAsync(CommandArguments arguments, TableSchema tableSchema,
        TableSchema tableSchemaNocache, string[] columns, string columnChecked, string columnCheckedOrder,
        bool withFilter, CacheTables cacheTables, DocumentListAdjuster dataAdjuster, long[] recordIds, int[] exLinks,
        CancellationToken cancellationToken)
    {
        // This overload selects the given record ids. With withFilter, it also restricts them to
        // the current filter.
        return await GetDataAsync(arguments, tableSchema, tableSchemaNocache, columns, columnChecked,
            columnCheckedOrder, cacheTables, dataAdjuster, exLinks, filter_counter =>
            {
                var dbAccess = GetDbAccess(arguments);
                var pRecords = dbAccess.CreateParameter("records", recordIds);
                var condition = $@"
            data.{COLUMN_ID} = any ({dbAccess.GetParameterPlaceholder(pRecords.ParameterName)})
            {(withFilter ? $"and data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})" : "")}";
                return Tuple.Create(condition, new[] {pRecords});
            }, cancellationToken).ConfigureAwait(false);
    }

    public async Task<SchemableRelationalOutcome> GetDataByLinksAsync(CommandArguments arguments, TableSchema tableSchema,
        TableSchema tableSchemaNocache, string[] columns, bool withFilter,
        CacheTables cacheTables, DocumentListAdjuster dataAdjuster, int[] links, int[] exLinks,
        CancellationToken cancellationToken)
    {
        // This overload selects rows whose close code is in links. It passes no checked columns.
        return await GetDataAsync(arguments, tableSchema, tableSchemaNocache, columns, null, null,
            cacheTables, dataAdjuster, exLinks, filter_counter =>
            {
                var dbAccess = GetDbAccess(arguments);
                var pLinks = dbAccess.CreateParameter("links", links);
                var condition = $@"
            data.""{ToSrv(dataAdjuster.CloseCode)}"" = any ({dbAccess.GetParameterPlaceholder(pLinks.ParameterName)})
            {(withFilter ? $"and data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})" : "")}";
                return Tuple.Create(condition, new[] {pLinks});
            }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// This is the shared body for the id, link and record-id lookups. conditionPreparer receives
    /// the filter counter table name and returns the SQL condition and its parameters. A null
    /// result means no condition.
    /// </summary>
    private Task<SchemableRelationalOutcome> GetDataAsync(CommandArguments arguments,
        TableSchema tableSchema, TableSchema tableSchemaNocache,
        string[] columns, string columnChecked, string columnCheckedOrder, CacheTables cacheTables,
        DocumentListAdjuster dataAdjuster,
        int[] exLinks, Func<string, Tuple<string, DbParameter[]>> conditionPreparer,
        CancellationToken cancellationToken)
    {
        var records_new = cacheTables.RecordsNewTableName;
        var nocache = cacheTables.NocacheTableName;
        var data = cacheTables.ClientDataTableName;
        var filter_counter = cacheTables.ClientDataFilterCounterTableName;
        var closeCode = dataAdjuster.CloseCode;
        var closeCodeUnique = dataAdjuster.CloseCodeUnique;
        var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        // Rows from the nocache table merge on the unique close code only when that column is
        // configured and present in the nocache schema. Otherwise they merge on the plain close
        // code.
        var hasCCUniqueNocache = nocache != null && tableSchemaNocache != null && hasCCUnique &&
                             tableSchemaNocache.Contains(closeCodeUnique);
        var nocacheMergingColumn = hasCCUniqueNocache ? closeCodeUnique : closeCode;

        var sbWhere = new StringBuilder();
        var pExLinks = exLinks == null || exLinks.Length == 0
            ? null
            : GetDbAccess(arguments).CreateParameter("exLinks", exLinks);

        // The caller's condition comes first. The exLinks exclusion is joined to it with "and".
        var condition = conditionPreparer(filter_counter);
        var condition_Records_New_Nocache = condition?.Item1 ?? "";
        var dbParameters = condition?.Item2 ?? Array.Empty<DbParameter>();
        sbWhere.Append(condition_Records_New_Nocache);
        if (pExLinks != null)
        {
            if (sbWhere.Length > 0) sbWhere.Append(" and ");
            sbWhere.Append($"(data.\"{ToSrv(closeCode)}\" is null or data.\"{ToSrv(closeCode)}\" <> all({GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName)}))");
        }

        // The SQL text and parameters are built synchronously. Only the database work runs inside
        // the returned task.
        return MarkRecordsAsyncInternal();

        async Task<SchemableRelationalOutcome> MarkRecordsAsyncInternal()
        {
            var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            try
            {
                // When no schema was passed in, it is read from the new-records table on the same
                // connection.
                tableSchema ??= await GetTableSchemaAsync(arguments, cn, null, records_new, cancellationToken)
                    .ConfigureAwait(false);

                var whereCondition = sbWhere.Length == 0 ? string.Empty : $"where {sbWhere}";
                var mergeDataUnion = await GetCacheTablesUnionAsync(arguments, cn, null, cacheTables, tableSchemaNocache,
                    closeCode, closeCodeUnique, nocacheMergingColumn, pExLinks, cancellationToken).ConfigureAwait(false);
                
                var sColumnsSrc = GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType, closeCode,
                    closeCodeUnique, columnChecked, columnCheckedOrder,
                    columns, false, out var containsDataColumns, "data", null);
                // When the requested columns need values beyond the client data table, the merged
                // union is queried. Otherwise the client data table is read directly, using column
                // names resolved from their aliases.
                if (containsDataColumns)
                {
                    var sb = new StringBuilder($@"
select {sColumnsSrc}
from ({mergeDataUnion}
     ) data
{whereCondition};
");
                    List<string> queries = new(new[] { sb.ToString() });
                    SchemableRelationalOutcome result = new();
                    var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, cn, CommandType.Text,
                        queries[0], 72000, cancellationToken, dbParameters.Append(pExLinks).ToArray())
                        .ConfigureAwait(false);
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
                else
                {
                    var columnNames = string.Join(", ",
                        columns.Select(_ => GetDbAccess(arguments).GetColumnNameForAlias(_)));
                    var sb = new StringBuilder($@"
select {columnNames}
from {data} data
{whereCondition};
");
                    List<string> queries = new(new[] { sb.ToString() });
                    SchemableRelationalOutcome result = new();
                    var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, cn, CommandType.Text,
                        queries[0], 72000, cancellationToken, dbParameters.Append(pExLinks).ToArray())
                        .ConfigureAwait(false);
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
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }
    }

    public async Task<long> GetRecordIdAsync(CommandArguments arguments, TableSchema tableSchema,
        TableSchema tableSchemaNocache, CacheTables cacheTables,
        DocumentListAdjuster dataAdjuster, int? link, object linkUnique, CancellationToken cancellationToken)
    {

        // The unique link value is converted to the column's type so that the parameter compares
        // correctly. A Guid column accepts a string or a byte array. Any other value goes through
        // Convert.ChangeType to the column's type code, so "42" becomes 42 for an Int32 column.
        var hasCCUnique = !string.IsNullOrEmpty(dataAdjuster.CloseCodeUnique);
        if (hasCCUnique && tableSchema.Contains(dataAdjuster.CloseCodeUnique))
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
                // A missing link or unique value yields a null parameter. Its equality line is
                // then commented out with "--" below.
                var pLink = link == null ? null : dbAccess.CreateParameter("link", link);
                var pLinkUnique = linkUnique == null || !hasCCUnique
                    ? null
                    : dbAccess.CreateParameter("linkUnique", linkUnique);
                string condition = $@"
            {(pLink == null ? "--" : "")}data.""{ToSrv(dataAdjuster.CloseCode)}"" = {(pLink != null ? dbAccess.GetParameterPlaceholder(pLink.ParameterName) : null)}
            {(pLinkUnique == null ? "--" : pLink == null ? "" : "and ")}data.""{ToSrv(dataAdjuster.CloseCodeUnique)}"" = {(pLinkUnique != null ? dbAccess.GetParameterPlaceholder(pLinkUnique.ParameterName) : null)}
";
                return Tuple.Create(condition, new[] { pLink, pLinkUnique });
            }, cancellationToken).ConfigureAwait(false);

        // The first column of the first row is parsed as the id. No table, column or row, or a
        // value that does not parse, yields -1.
        var id = outcome.Data.Tables.Count <= 0
                 || outcome.Data.Tables[0].Columns.Count <= 0
                 || outcome.Data.Tables[0].Rows.Count <= 0
                 || !long.TryParse(outcome.Data.Tables[0].Rows[0][0]?.ToString(), out var result)
            ? -1 // -1 - не найден
            : result;

        return id;
    }

    public async Task<SchemableRelationalOutcome> GetBranchAsync(CommandArguments arguments, TableSchema tableSchema,
     TableSchema tableSchemaNocache, string[] columns, string columnChecked, string columnCheckerOrder,
     string columnRelKey, string columnRelUp,
     bool withFilter, CacheTables cacheTables, DocumentListAdjuster dataAdjuster, int? parentLink,
     int[] exLinks, CancellationToken cancellationToken)
    {
        // This start tick is handed to Timer along with the query work.
        long timestamp = Environment.TickCount64;
        
        var records_new = cacheTables.RecordsNewTableName;
        var nocache = cacheTables.NocacheTableName;
        var data = cacheTables.ClientDataTableName;
        var filter_counter = cacheTables.ClientDataFilterCounterTableName;
        var closeCode = dataAdjuster.CloseCode;
        var closeCodeUnique = dataAdjuster.CloseCodeUnique;
        var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        var hasCCUniqueNocache = nocache != null && tableSchemaNocache != null && hasCCUnique &&
                             tableSchemaNocache.Contains(closeCodeUnique);
        var nocacheMergingColumn = hasCCUniqueNocache ? closeCodeUnique : closeCode;

        var sbWhere = new StringBuilder();
        // Two versions of the same filter are kept. sbWhere qualifies columns with the table name
        // and is used for the plain data query. sbWhere1 uses the alias "data" inside the joined
        // subquery.
        var sbWhere1 = new StringBuilder();
        var pExLinks = exLinks == null || exLinks.Length == 0
            ? null
            : GetDbAccess(arguments).CreateParameter("exLinks", exLinks);
        if (withFilter)
        {
            sbWhere.Append(
                $"        {data}.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})");
            sbWhere1.Append($"        data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})");
        }

        if (pExLinks != null)
        {
            // A separator is added only when the filter clause was written first. Both builders
            // get a separator so they stay in step.
            if (sbWhere.Length > 0) { sbWhere.Append(" and "); sbWhere1.Append("\n        and "); }
            sbWhere.Append(
                $"({data}.\"{ToSrv(closeCode)}\" is null or {data}.\"{ToSrv(closeCode)}\" <> all({GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName)}))");
            sbWhere1.Append(
                $"(data.\"{ToSrv(closeCode)}\" is null or data.\"{ToSrv(closeCode)}\" <> all({GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName)}))");
        }

        return await Timer(arguments, async () =>
        {
            var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            try
            {
                tableSchema ??= await GetTableSchemaAsync(arguments, cn, null, records_new, cancellationToken).ConfigureAwait(false);
                
                var sbWhereUnion = sbWhere.ToString();
                var whereCondition = sbWhereUnion.Length == 0 ? string.Empty : $"where {sbWhereUnion}";
                var mergeDataUnion = await GetCacheTablesUnionAsync(arguments, cn, null, cacheTables, tableSchemaNocache,
                        closeCode, closeCodeUnique, nocacheMergingColumn, pExLinks, cancellationToken)
                    .ConfigureAwait(false);

                var isOraResult = GetDbAccess(arguments) is OracleDbAccess;
                var forceBoolOracle = isOraResult ? "(0=1)" : "false";
                var forceBoolPostgreSql = "false";

                string columnRelKeyDataSource = null, columnRelUpDataSource = null;
                // When either relation column is given, the missing one is replaced by the quoted
                // text 'false'. The caller then always receives both values.
                if (!string.IsNullOrEmpty(columnRelKey) || !string.IsNullOrEmpty(columnRelUp))
                {
                    columnRelKeyDataSource = !string.IsNullOrEmpty(columnRelKey) ? $"src.\"{columnRelKey}\"" : $"'{forceBoolPostgreSql}'";
                    columnRelUpDataSource = !string.IsNullOrEmpty(columnRelUp) ? $"src.\"{columnRelUp}\"" : $"'{forceBoolPostgreSql}'";
                }

                var sColumnsSrc = GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType, closeCode,
                    closeCodeUnique, columnChecked, columnCheckerOrder,
                    columns, false, out var containsDataColumns, "src", "datasource", columnChecked, columnRelKeyDataSource, columnRelUpDataSource);

                // The filter is applied to the client data rows before the left join, so the
                // merged source never removes rows.
                if (containsDataColumns)
                {
                    var whereCondition1 = sbWhere1.Length == 0 ? string.Empty : $"where {sbWhere1}";
                    var sbQuery = new StringBuilder($@"
select {sColumnsSrc}
  from (
        select data.*
               ,{(isOraResult ? forceBoolOracle : forceBoolPostgreSql)} as ""{ColumnNameConstants.Invisible}""
          from {data} data
          {whereCondition1}
    )
           as src
           left join (
       {mergeDataUnion}
    )
           as datasource
  on {GetDataSourceJoinOn("src", "datasource", closeCode, closeCodeUnique, cacheTables.OriginDataSourceType, true, true)}
;");
                    List<string> queries = new(new[] { sbQuery.ToString() });
                    
                    SchemableRelationalOutcome result = new();
                    var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, cn, CommandType.Text,
                        queries[0], 72000, cancellationToken, pExLinks)
                        .ConfigureAwait(false);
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
                else
                {
                    var columnNames = string.Join(", ",
                        columns.Select(_ => GetDbAccess(arguments).GetColumnNameForAlias(_)));
                    var sbQuery = new StringBuilder($@"
select {columnNames}
from {data} data
{(whereCondition.Length == 0 ? "--" : whereCondition)};
");
                    List<string> queries = new(new[] { sbQuery.ToString() });
                    SchemableRelationalOutcome result = new();
                    var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, cn, CommandType.Text,
                        queries[0], 72000, cancellationToken, pExLinks)
                        .ConfigureAwait(false);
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
            }
            finally
            {
                if (cn != null) await cn.DisposeAsync();
            }
        }, timestamp, out var rows);
    }

    public async Task<SchemableRelationalOutcome> GetLinksAsync(CommandArguments arguments, TableSchema tableSchema,
        TableSchema tableSchemaNocache,
        string[] dataColumns, string[] groupColumns, string columnChecked, string columnCheckedOrder,
        string srcLinksTableName, CacheTables cacheTables, DocumentListAdjuster dataAdjuster, int[] exLinks,
        CancellationToken cancellationToken)
    {
        var data = cacheTables.ClientDataTableName;
        var closeCode = dataAdjuster.CloseCode;
        var closeCodeUnique = dataAdjuster.CloseCodeUnique;
        
        // The clause starts with a newline so that the exclusion condition lands on a line of its
        // own.
        var sbWhere = new StringBuilder("\n");
        var pExLinks = exLinks == null || exLinks.Length == 0
            ? null
            : GetDbAccess(arguments).CreateParameter("exLinks", exLinks);
        
        if (pExLinks != null)
        {
            sbWhere.Append($"({data}.\"{ToSrv(closeCode)}\" is null or {data}.\"{ToSrv(closeCode)}\" <> all({GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName)}))");
        }

        // JOIN
        var sbWhere1 = new StringBuilder();
        var sbUnion = new StringBuilder();

        var nocache = cacheTables.NocacheTableName;
        var records_new = cacheTables.RecordsNewTableName;

        // Trailing newlines and commas are trimmed from the union text. An empty builder gives an
        // empty string.
        var union = sbUnion.ToString().TrimEnd('\n', ',');
        if (TablesExists(records_new, nocache))
        {
            union = $"\n    {await GetCacheTablesUnionAsync(arguments, null, null, cacheTables, tableSchemaNocache,
                dataAdjuster.CloseCode, dataAdjuster.CloseCodeUnique, true)}";
        }

        var filter_counter = cacheTables.ClientDataFilterCounterTableName;
        string condition;
        if (dataColumns != null && dataColumns.Length > 0)
        {
            // The Oracle adapter quotes the filter and value column names. Other databases use
            // them unquoted.
            if (this is OracleListCacheAdapter)
            {
                sbWhere1.Append($"        data.\"{ToSrv("filter")}\" = (select \"{ToSrv("value")}\" from {filter_counter})");
            }
            else
            {
                sbWhere1.Append($"        data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})");
            }

            if (pExLinks != null)
            {
                if (sbWhere1.Length > 0) sbWhere1.Append("\n        and ");
                sbWhere1.Append(
                    $"(data.\"{ToSrv(closeCode)}\" is null or data.\"{ToSrv(closeCode)}\" <> all({GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName)}))");
            }

            condition = sbWhere1.Length == 0 ? "--" : $@"where {sbWhere1}";
        }
        else
        {
            // This is a raw string with doubled braces, so only the doubled-brace parts are
            // interpolated. No "where" is added on this branch; the text is put in after the
            // "where" in the query below.
            condition = pExLinks == null ? "" : $$"""
data.\"{{ToSrv(closeCode)}}\" is null or data.\"{{ToSrv(closeCode)}}\" <> all({{GetDbAccess(arguments).GetParameterPlaceholder(pExLinks.ParameterName)}})
""";
            sbWhere1.Append(condition);
        }

        string forceBoolPostgreSql = "false";
        var isOraResult = GetDbAccess(arguments) is OracleDbAccess;
        var forceBoolOracle = isOraResult ? "(0=1)" : "false";

        #region переделка на cte, что бы исключить множественные обращения к таблицам
        
        var whereCondition = condition;
        var mergeDataUnion = union;
        
        var sColumnsSrc = GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType, closeCode,
            closeCodeUnique, columnChecked, columnCheckedOrder,
            dataColumns, false, out var containsDataColumns, "src", null);
        // This holds the link-level query. It is sent first in the batch and is also nested inside
        // queryLinks.
        string queries;
            if (containsDataColumns) 
            {
                var sbQuery = new StringBuilder($@"
select datasource.""{ToSrv(closeCode)}"",
max(t_up.""{ToSrv(cacheTables.SuffixCacheName)}_level"") as ""{ToSrv(cacheTables.SuffixCacheName)}_level""
from (
    select src.""{ToSrv(closeCode)}""
    from ({mergeDataUnion}
        ) as src
        join (
            select
                        data.{COLUMN_ID}
                      , data.""{closeCode}"" as ""{closeCode}""
                      {(isOraResult ? forceBoolOracle : forceBoolPostgreSql)} as ""{ColumnNameConstants.Invisible}""
            from {data} data
            where {whereCondition}
            ) as datasource on {GetDataSourceJoinOn("src", "datasource", closeCode, closeCodeUnique, cacheTables.OriginDataSourceType, true, true)}
    --- У вас отсутсвует условие выборки из srcLinksTable
    where src.""__id"" = any($1)
--- and c.""__id"" = any($2)
    and coalesce(src.""showlinks"", true) = true
    and src.""mark"" = true
    and coalesce(src.""{columnChecked}"", 0) <> 2
) as datasource
    left join (
select ""ID"" as ""null_id""
--- у вас отсутвует выборка из Cache
--- , l3 as sCache_level
     from ""L3"" t_up
    ) as t_up on t_up.""ID""=datasource.""{ToSrv(closeCode)}""
group by datasource.""{ToSrv(closeCode)}""
");
                queries = sbQuery.ToString();
            }
            else
            {
                var sbQuery = new StringBuilder($@"
select ""{ToSrv(closeCode)}"",
max(t_up.""{ToSrv(cacheTables.SuffixCacheName)}_level"") as ""{ToSrv(cacheTables.SuffixCacheName)}_level""
from {data} data
    left join (
select ""ID"" as ""null_id""
--- у вас отсутвует выборка из Cache
--- , l3 as sCache_level
    from ""L3"" t_up
    ) as t_up on t_up.""ID""=data.""{ToSrv(closeCode)}""
where data.__id = any($1)
--- data.__id = any($2)
and src.""{ToSrv(closeCode)}"" is not null
and data.""{closeCode}"" is distinct from data.""{closeCodeUnique}""
and coalesce(data.shoverdataworkplaces, true) = true
and data.""{ToSrv(closeCode)}"" <> all($3)
and ((data.""{ToSrv("filter")}"" = (select ""{ToSrv("value")}"" from ""cache_filter_counter""))
and data.""{ToSrv(columnChecked)}""<> 2)
group by data.""{ToSrv(closeCode)}"";
");
                queries = sbQuery.ToString();
            }
        #endregion
        
        
        // The second query joins cached rows to the maximum level per close code found by the
        // first query.
        var queryLinks = $@"
select {GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType, closeCode, closeCodeUnique, columnChecked, columnCheckedOrder, null, false, out var _, null, null)}
from
    ""cached_data""
    join (
        select ""{closeCode}"" as ""{closeCode}"", max(""{ToSrv(cacheTables.SuffixCacheName)}_level"") as ""{ToSrv(cacheTables.SuffixCacheName)}_level""
        from (
            {queries}
        ) rs
        group by ""{closeCode}""
    ) as addr_code on ""cached_data"".""{closeCode}"" = addr_code.""{closeCode}""
";
        var connection = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken);
        try
        {
            // Both queries go in one command, so the result holds two result sets, in this order.
            var dataReader = await GetDbAccess(arguments).ExecuteDataReaderAsync(arguments, connection, CommandType.Text,
                $"{queries};\n{queryLinks};", 72000, cancellationToken, pExLinks);
            SchemableRelationalOutcome result = new();
            try
            {
                await result.ReadAsync(dataReader, token: cancellationToken).ConfigureAwait(false);
                return result;
            }
            finally
            {
                if (dataReader != null) await dataReader.DisposeAsync();
            }
        }
        finally
        {
            if (connection != null) await connection.DisposeAsync();
        }
    }

    public async Task MarkRecordsAsync(CommandArguments arguments, 
        CacheTables cacheTables, DocumentListAdjuster dataAdjuster,
        string columnChecked, DataTable tableMarked, CancellationToken cancellationToken)
    {
        // An empty set of marks is a no-op and opens no connection.
        if (tableMarked.Rows.Count == 0)
            return;
        
        var data = cacheTables.ClientDataTableName;
        var cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
        try
        {
            // The temp table columns follow the DataTable's columns, in PostgreSQL declaration
            // form.
            var sourceColumns = tableMarked.GetColumnsDeclarationPg(false);
            DbUtilities.ExtractSchemaName(data, out var _, out var tableName);
            // A random hex suffix keeps temp table names apart when the same data table is marked
            // more than once.
            var tmpTableName = $"tmp_{tableName}_{Utils.GetULink31():x}";
            var script = $"create temp table {tmpTableName} ({string.Join(",\n  ", sourceColumns.Values.ToArray())});";
            // The temp table must be created and filled on the same connection as the update,
            // because a temp table is visible only to its own session.
            await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, script, cancellationToken)
                .ConfigureAwait(false);
            await GetDbAccess(arguments).WriteToServerAsync(arguments, cn, tableMarked, tmpTableName, cancellationToken).ConfigureAwait(false);

            var sb = new StringBuilder();
            var closeCode = dataAdjuster.CloseCode;
            var closeCodeUnique = dataAdjuster.CloseCodeUnique;
            var hasCCUnique = !string.IsNullOrEmpty(dataAdjuster.CloseCodeUnique);

            // A mark row with a unique close code matches on that code. A row without one matches
            // on the plain close code. Without a unique column, only the close code is used.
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
            if (cn != null) await cn.DisposeAsync();
        }
    }

    public async Task MarkRecordsAsync(CommandArguments arguments, CacheTables cacheTables, string columnChecked,
        string columnCheckedOrder, long[] checkedIds, long[] uncheckedIds, bool withFilter, CancellationToken cancellationToken)
    {
        // When there is nothing to check or uncheck, the method returns without touching the
        // database.
        if ((checkedIds == null || checkedIds.Length == 0) &&
            (uncheckedIds == null || uncheckedIds.Length == 0))
            return;

        var data = cacheTables.ClientDataTableName;
        var filter_counter = cacheTables.ClientDataFilterCounterTableName;
        StringBuilder sb = new();
        DbParameter p1 = null, p0 = null;
        string sqlCheckedOrder = null;
        if (checkedIds != null && checkedIds.Length > 0)
        {
            p1 = GetDbAccess(arguments).CreateParameter("p1", checkedIds);
            if (!string.IsNullOrEmpty(columnCheckedOrder))
            {
                var pPlaceholder1 = GetDbAccess(arguments).GetParameterPlaceholder(p1.ParameterName);
                // Newly checked rows are numbered in id order and placed after the current highest
                // order. For example, with a current maximum of 5, ids 10 and 12 get orders 6 and
                // 7.
                sqlCheckedOrder = $",\n    \"{columnCheckedOrder}\" = (select rn.rn\n" +
                                  $"                                from (select rn.{COLUMN_ID},\n" +
                                  $"                                             row_number() over(order by rn.{COLUMN_ID}) as rn\n\t\t\t\t\t                  from {data} rn\n" +
                                  $"                                      where {COLUMN_ID} = any ({pPlaceholder1})\n" +
                                  $"                                            {(withFilter ? $@"and {ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})" : "")}\n" +
                                  $"                                      ) rn\n" +
                                  $"                                 where rn.{COLUMN_ID} = {data}.{COLUMN_ID}\n" +
                                  $"                                ) + coalesce((select max(tmax.\"{columnCheckedOrder}\") from {data} tmax), 0)";
            }

            // Update appends its statement immediately. This is why the order expression can be
            // replaced before the uncheck statement is built.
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

        // The check and uncheck statements run together as one batch. Either parameter may be null
        // when its list was empty.
        await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, null, null, CommandType.Text, sb.ToString(), cancellationToken, p1, p0)
            .ConfigureAwait(false);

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
        // The new checked value comes from the ccheckedvalue database function applied to the
        // order column, resolved for the current database.
        var sb = new StringBuilder($@"update {data}
   set ""{columnChecked}"" = {GetDbAccess(arguments).ResolveReference($"ccheckedvalue({columnCheckedOrder})")}
       {whereExpr};");

        // The parameter name must match the placeholder used in whereExpr.
        var parameter = GetDbAccess(arguments).CreateParameter("recordId", recordId);
        await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, null, null, CommandType.Text, sb.ToString(), cancellationToken, parameter)
            .ConfigureAwait(false);
    }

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
                
                // When no schema was passed in, it is read from the new-records table.
                tableSchema ??= tableSchema = await GetTableSchemaAsync(arguments, cn, null, records_new, cancellationToken).ConfigureAwait(false);
                
                var hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
                // Rows are joined on the unique close code when one is configured, and on the
                // plain close code otherwise.
                var mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;
                var hasCCUniqueNocache = nocache != null && tableSchemaNocache != null && hasCCUnique &&
                                     tableSchemaNocache.Contains(closeCodeUnique);
                var nocacheMergingColumn = hasCCUniqueNocache ? closeCodeUnique : closeCode;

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
                                (tableSchema.Contains(c) ||
                                 (tableSchemaNocache != null && tableSchemaNocache.Contains(c))))
                    .Aggregate((string) null,  (current, c) =>
                    {
                        var fixedColumnName = ColumnNameFixer.FixColumnNameCase(c);
                        var isChecked = fixedColumnName.Equals(columnChecked, StringComparison.OrdinalIgnoreCase);
                        // The checked column sums to the count of rows whose value is 1. Other
                        // columns are summed as they are.
                        return
                            $"{current}sum({(isChecked ? $"case when data.\"{fixedColumnName}\"=1 then 1 end" : $"data.\"{fixedColumnName}\"")}) as \"{fixedColumnName}\", ";
                    })?.TrimEnd(' ', ',');

                var sbWhere = new StringBuilder();
                if (withFilter)
                {
                    sbWhere.Append($@"
                data.{ToSrv("filter")} = (select {ToSrv("value")} from {filter_counter})");
                }

                if (checkedOnly)
                {
                    // "and" is inserted only after an earlier condition. Each condition starts on
                    // a new line.
                    if (sbWhere.Length > 0) sbWhere.Append(" and");
                    sbWhere.Append($@"
                data.""{columnChecked}"" = 1");
                }

                var sb = new StringBuilder();
                if (containsDataColumns)
                {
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
                    sb.Append($@"
select {sumColumns}
from {data} data
{(sbWhere.Length > 0 ? "" : "--")}where {sbWhere};
");
                }

                SchemableRelationalOutcome result = new();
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
