/*
 * Keeps a per-list SQLite cache of document rows and serves paging, marking, grouping and totals
 * from it by building SQL text and running it against a temporary database file. Table1 holds the
 * full row set. usr_current holds the current filtered and sorted view: its __SORT_ID points at
 * Table1.__ID, and its own __ID is the position that the marking ranges compare. usr_instance
 * holds the user's marks, keyed by Table1.__ID. Each public method first points
 * arguments.ConnectionSettings.DataBase at the temp file for its dataBase key, then passes its
 * script to private helpers that each open and dispose their own connection. usr_current is filled
 * by BuildClientDataTableAsync or UpdateRecordsAsync, and every read joins through it, so reads
 * see only what it holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.Models;

namespace Allabex.WebNext.ListCache.DbAccess;

using DbAccess = Allabex.DbClient.DbAccess;

/// <summary>
/// Keeps no connection between calls. The only state a call changes outside the database is the
/// DataBase setting on the arguments object the caller passes in, which each method overwrites.
/// </summary>
public class ListCacheSQLiteAdapter : CacheSQLiteBaseAdapter, IListCacheSQLiteAdapter
{
    /// <summary>
    /// Prefix that ToSrv puts before generated column names, such as the child flag column that
    /// GetBranchAsync adds.
    /// </summary>
    private const string PREFIX_COL_SRV = "___";
    /// <summary>
    /// Row key of Table1 and usr_instance, and the position column of usr_current. The ids passed
    /// to the marking methods are Table1 values of this column.
    /// </summary>
    private const string COLUMN_ID = "__ID";
    /// <summary>
    /// Column of usr_current that points back at Table1.__ID. Every join in this class pairs it
    /// with t.__ID.
    /// </summary>
    private const string SORT_ID = "__SORT_ID";
    /// <summary>
    /// Holds all cached rows. Several scripts below spell these three table names out literally, so
    /// renaming a table means changing those strings as well.
    /// </summary>
    private const string MAIN_TABLE_NAME = "Table1";
    /// <summary>
    /// Holds marks keyed by Table1.__ID. The paged GetDataAsync copies them into Table1 and uses
    /// them to bring marked rows into a checked-only result.
    /// </summary>
    private const string INSTANCE_TABLE_NAME = "usr_instance";
    /// <summary>
    /// Current view. Marks and check orders are written here first and then copied to Table1.
    /// </summary>
    private const string CURRENT_TABLE_NAME = "usr_current";
    /// <summary>
    /// Evaluates to "___has_child", the computed column that GetBranchAsync returns.
    /// </summary>
    private readonly string m_columnHasChild = ToSrv("has_child");

    public ListCacheSQLiteAdapter(
        IAdapterContext context,
        ListCacheSettings settings,
        DbAccessProvider dbAccessProvider) : base(context, settings, dbAccessProvider)
    {
    }

    /// <summary>
    /// Runs the helper's creation script for usr_current against the temp file, passing along the
    /// mark and order column names.
    /// </summary>
    public async Task CreateClientDataTableAsync(
        CommandArguments arguments,
        TableSchema tableSchema,
        string columnChecked,
        string columnCheckedOrder,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);
        
        string script = ListCacheSQLiteHelper.CreateCurrentTable(tableSchema, columnChecked, columnCheckedOrder);

        await ExecuteNonQueryAsync(arguments, script, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Fills usr_current from Table1 using the given filter and sort. Returns the marked schema
    /// (only when called with initial set), the total row count and the filtered count. On an
    /// initial call allRowsCount is recounted from Table1 without the excluded links; otherwise the
    /// caller's value is returned unchanged. filteredRowsCount stays -1 when there is no filter and
    /// the call isn't initial.
    /// </summary>
    public async Task<Tuple<TableSchema, int, int>> BuildClientDataTableAsync(
        CommandArguments arguments,
        TableSchema tableSchema,
        string columnChecked,
        string columnCheckedOrder,
        Tuple<string, bool>[] arrSortColumns,
        Tuple<string, bool>[] arrDefaultSortColumns,
        string filterCondition,
        string[] arrFilterColumns,
        DocumentListAdjuster dataAdjuster,
        bool initial,
        int allRowsCount,
        int[] exLinks,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);
        
        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        bool hasCcUnique = !string.IsNullOrEmpty(closeCodeUnique);
        // When the unique close code is set, it is the column compared against exLinks; otherwise
        // the plain close code is used.
        string mergingColumn = hasCcUnique ? closeCodeUnique : closeCode;

        // Both keys must be in the schema because they feed the default sort and the exclusion
        // list. A missing key stops the build with an exception before any SQL runs.
        if (!tableSchema.Contains(closeCode))
        {
            throw new Exception("Не найден закрытый ключ");
        }

        if (hasCcUnique && !tableSchema.Contains(closeCodeUnique))
        {
            throw new Exception("Не найден уникальный закрытый ключ");
        }

        // Read before initial can be forced to true below, so a non-initial call that carries a
        // filter still returns a null schema.
        TableSchema? tableSchemaMarked = initial
                                         ? await ListCacheSQLiteHelper.GetClientTableSchemaAsync(dataAdjuster, tableSchema, columnChecked, columnCheckedOrder).ConfigureAwait(false)
                                         : null;
        // If no default sort column survives the schema check, rows are ordered by the close code
        // and then the unique one. For close code doc and unique code uid this gives "t.doc,
        // t.uid". The ?? fallback means this value is never null.
        string defaultSortColumns = GetSortColumns(tableSchema, arrDefaultSortColumns) ?? ("t." + closeCode + (hasCcUnique ? (", t." + closeCodeUnique) : ""));
        // For example, exLinks [5, 7] with merging column link gives "t.link not in (5,7)". A null
        // or empty exLinks gives no condition.
        string? withoutExLinks = exLinks?.Length > 0
                                 ? $"t.{mergingColumn} not in ({string.Join(",", exLinks)})"
                                 : null;

        // A value of -1 means the filtered count was not computed on this call.
        int filteredRowsCount = -1;
        var sb = new StringBuilder();

        string script;

        if (initial)
        {
            // Initial calls recount the whole set, applying only the excluded links.
            script = ListCacheSQLiteHelper.GetMainTableCountData(withoutExLinks);

            object rowsCount = await ExecuteScalarAsync(arguments, script, cancellationToken).ConfigureAwait(false);

            allRowsCount = Convert.ToInt32(rowsCount);
        }

        // Three cases. With no filter at all, only an initial call copies the total. A filter that
        // is present but empty is treated as a reset: it rebuilds like an initial call with the
        // filtered count equal to the total. A real filter is counted and then used as the where
        // clause.
        if (filterCondition is null || arrFilterColumns is null)
        {
            if (initial) filteredRowsCount = allRowsCount;
        }
        else if (arrFilterColumns.Length == 0 || string.IsNullOrEmpty(filterCondition))
        {
            initial = true;
            filteredRowsCount = allRowsCount;
        }
        else
        {
            initial = true;
            // The same text serves first as the count condition and then, once "where " is
            // inserted in front, as the where clause of the fill script. The count and the filled
            // rows therefore use one condition, exclusions included.
            sb.AppendLine($"{filterCondition}\n{(withoutExLinks is not null ? "and " + withoutExLinks : null)}");
            script = ListCacheSQLiteHelper.GetMainTableCountData(sb.ToString());
            sb.Insert(0, "where ");

            object rowsCount = await ExecuteScalarAsync(arguments, script, cancellationToken).ConfigureAwait(false);

            filteredRowsCount = Convert.ToInt32(rowsCount);
        }

        string sortColumns = GetSortColumns(tableSchema, arrSortColumns);
        bool hasSort = !string.IsNullOrEmpty(sortColumns);
        // True for a null filter as well as a non-empty one. Only an empty string counts as no
        // filter here, so most calls write an order by.
        bool hasFilter = filterCondition is null || filterCondition.Length > 0;

        if (initial || hasFilter || hasSort)
        {
            // An explicit sort wins; otherwise the default built above is used, so the fill is
            // never given an empty order by.
            if (!hasSort && defaultSortColumns is not null)
            {
                sortColumns = defaultSortColumns;
            }

            sb.AppendLine($"order by {sortColumns}");
        }
            
        // sb now holds an optional where clause followed by an optional order by. The initial
        // flag, possibly forced to true above, is passed to the helper together with the mark and
        // order columns.
        script = ListCacheSQLiteHelper.FillCurrentTableWithData(tableSchema, columnChecked, columnCheckedOrder, sb.ToString(), initial);

        await ExecuteNonQueryAsync(arguments, script, cancellationToken).ConfigureAwait(false);

        return new Tuple<TableSchema, int, int>(tableSchemaMarked, allRowsCount, filteredRowsCount);
    }

    /// <summary>
    /// Finds the Table1 row with the given close code and returns its first column parsed as a
    /// long, or -1 when no row matches or the value doesn't parse. The unique code is used instead
    /// when linkUnique is given and the adapter has a unique code.
    /// </summary>
    public async Task<long> GetRecordIdAsync(
        CommandArguments arguments,
        TableSchema tableSchema,
        DocumentListAdjuster dataAdjuster,
        int? link,
        object? linkUnique,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);
        
        DbAccess dbAccess = GetDbAccess(arguments);
        DbConnection cn = await dbAccess.GetOpenConnectionAsync(arguments,
                                                                cancellationToken).ConfigureAwait(false);

        try
        {
            bool hasCcUnique = !string.IsNullOrEmpty(dataAdjuster.CloseCodeUnique);
            bool byUnique = linkUnique is not null && hasCcUnique;
            string pLinkUnique = byUnique ? dataAdjuster.CloseCodeUnique : dataAdjuster.CloseCode;
            // Only the unique value is sent as a parameter; the int link is written straight into
            // the SQL text.
            var parameters = byUnique ? new[] { dbAccess.CreateParameter("linkUnique", linkUnique) } : [];
            string script = $"select * from {MAIN_TABLE_NAME} where {pLinkUnique} = {(byUnique ? dbAccess.GetParameterPlaceholder("linkUnique") : link)};";
            DataSet data = await dbAccess.ExecuteDataSetAsync(arguments,
                                                              cn,
                                                              CommandType.Text,
                                                              script,
                                                              0, cancellationToken, parameters).ConfigureAwait(false);

            // Because the query is select *, the value read is whatever column comes first in
            // Table1, so the result depends on that column order.
            if (data.Tables.Count > 0 && data.Tables[0].Columns.Count > 0 && data.Tables[0].Rows.Count > 0 && long.TryParse(data.Tables[0].Rows[0][0].ToString(), out long id))
            {
                return id;
            }

            return -1;
        }
        finally
        {
            if (cn is not null)
            {
                await cn.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Returns one page of the current view. When checkedValue is set, it instead returns every row
    /// whose mark equals that value, taken from both the view and usr_instance. Marks in
    /// usr_instance are first copied into Table1 inside the same transaction, so the returned rows
    /// already show them.
    /// </summary>
    public async Task<SchemableRelationalOutcome> GetDataAsync(
        CommandArguments arguments,
        TableSchema tableSchema,
        string[] columns,
        string? columnChecked,
        int? checkedValue,
        DocumentListAdjuster dataAdjuster,
        long offset,
        int limit,
        int[] exLinks,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        // The checked-only branch filters on columnChecked, so it cannot run without one.
        if (checkedValue.HasValue && string.IsNullOrEmpty(columnChecked))
        {
            throw new ArgumentNullException(nameof(columnChecked), "Не задана колонка маркировки");
        }

        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);

        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        string mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;
        // This first query reads Table1 only to learn its column names. These filter the requested
        // columns and test whether the mark column exists.
        var sb = new StringBuilder($@"select * from {MAIN_TABLE_NAME}");
        
        DbConnection cn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments,
            cancellationToken).ConfigureAwait(false);
        
        DataTable tableInfo;

        try
        {
            tableInfo = await GetDbAccess(arguments).ExecuteDataTableAsync(arguments,
                cn, CommandType.Text, sb.ToString(), 0, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            if (cn is not null)
            {
                await cn.DisposeAsync();
            }
        }
        
        sb.Clear();

        string selectedColumns = "t.*";
        if (columns is not null)
        {
            // Requested columns missing from Table1 are dropped and the rest are bracket-quoted.
            // __ID always comes first, so callers can pass it back to the marking methods.
            string[] filteredColumns = columns.Where(c => c != null && tableInfo.Columns.Contains(c)).Select(c => "t.[" + c + "]").ToArray();
            selectedColumns = $"t.{COLUMN_ID}, " + string.Join(", ", filteredColumns);
        }
        
        sb.AppendLine("begin transaction;");
        
        // The copy runs only when Table1 has the mark column, and rows are matched on __ID in both
        // tables.
        if (columnChecked is not null && tableInfo.Columns.Contains(columnChecked))
        {
            sb.Append($@"
update {MAIN_TABLE_NAME} set {columnChecked} = {INSTANCE_TABLE_NAME}.{columnChecked}
from {INSTANCE_TABLE_NAME}
where {INSTANCE_TABLE_NAME}.{COLUMN_ID} = {MAIN_TABLE_NAME}.{COLUMN_ID};");
        }

        // Normal page: view rows joined to Table1, with the marks table left-joined so unmarked
        // rows stay.
        if (!checkedValue.HasValue)
        {
            sb.AppendLine($@"
select {selectedColumns}
from {CURRENT_TABLE_NAME} as t2
inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t2.{SORT_ID}
left join {INSTANCE_TABLE_NAME} as t3 on t3.{COLUMN_ID} = t2.{SORT_ID}");
        }
        else
        {
            // Checked-only: the union brings in marked rows from usr_instance even when the
            // current filter hides them, and union drops rows that appear in both halves.
            sb.AppendLine($@"
select {selectedColumns}
from
(
    select t.*
    from {CURRENT_TABLE_NAME} as t2
    inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t2.{SORT_ID}
    union
    select t.*
    from {INSTANCE_TABLE_NAME} as t3
    inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t3.{COLUMN_ID}
) as t");
        }
        
        string exLinksCondition = (exLinks is not null && exLinks.Length > 0)
                                      ? $"t.{mergingColumn} not in ({string.Join(",", exLinks)})"
                                      : "";
        // Checked-only selects ignore limit and offset. For a page, offset is 1-based: offset 1
        // with limit 50 gives "limit 50 offset 0", and offset 51 gives offset 50. A limit of 0 or
        // less returns all rows of the view.
        sb.AppendLine(checkedValue.HasValue
                          ? $"\r\nwhere t.{columnChecked} = {checkedValue} {(exLinksCondition.Length > 0 ? " and " + exLinksCondition : "")};"
                          : limit <= 0
                              ? $"{(exLinksCondition.Length > 0 ? " where " + exLinksCondition : "")};"
                              : $"{(exLinksCondition.Length > 0 ? " where " + exLinksCondition : "")} \r\nlimit {limit} offset {offset - 1};");

        sb.AppendLine("commit");

        return await GetDataAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the view rows whose Table1 __ID is in recordIds, minus excluded links; with neither
    /// list given it returns the whole view. Unlike the paged overload, requested columns are
    /// checked against tableSchema rather than the live table.
    /// </summary>
    public async Task<SchemableRelationalOutcome> GetDataAsync(
        CommandArguments arguments,
        TableSchema tableSchema,
        string[] columns,
        DocumentListAdjuster dataAdjuster,
        long[] recordIds,
        int[] exLinks,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);

        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        string mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;

        string selectedColumns = "t.*";

        if (columns is not null)
        {
            string[] filteredColumns = columns.Where(c => tableSchema.Columns.ContainsKey(c)).Select(c => "t.[" + c + "]").ToArray();
            selectedColumns = $"t.{COLUMN_ID}, " + string.Join(", ", filteredColumns);
        }

        var sb = new StringBuilder();

        // where is built as the exclusion and the id list joined by " and ", ending in ";". With
        // both lists empty it is just ";", which the check below uses to leave out the where
        // keyword.
        string where = exLinks?.Length > 0
                           ? $"t.{mergingColumn} not in ({string.Join(",", exLinks)})"
                           : "";
        where += exLinks?.Length > 0 && recordIds?.Length > 0 ? " and " : "";
        where += recordIds?.Length > 0 ? $"t.{COLUMN_ID} in ({string.Join(", ", recordIds)});" : ";";

            
        sb.AppendLine($@"BEGIN TRANSACTION;
select {selectedColumns}
from {CURRENT_TABLE_NAME} as t2
inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t2.{SORT_ID}
left join {INSTANCE_TABLE_NAME} as t3 on t3.{COLUMN_ID} = t2.{SORT_ID}
{(where != ";" ? "where " : "")}{where};
COMMIT;");

        return await GetDataAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Works like the recordIds overload but matches the merging column against links. It returns
    /// all columns and runs without a transaction.
    /// </summary>
    public async Task<SchemableRelationalOutcome> GetDataByLinksAsync(
        CommandArguments arguments,
        DocumentListAdjuster dataAdjuster,
        int[] links,
        int[] exLinks,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);

        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        string mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;

        var sb = new StringBuilder();

        string where = exLinks?.Length > 0
                           ? $"t.{mergingColumn} not in ({string.Join(",", exLinks)})"
                           : "";
        where += exLinks?.Length > 0 && links?.Length > 0 ? " and " : "";
        where += links?.Length > 0 ? $"t.{mergingColumn} in ({string.Join(", ", links)});" : ";";

            
        sb.AppendLine($@"select t.*
from {CURRENT_TABLE_NAME} as t2
inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t2.{SORT_ID}
left join {INSTANCE_TABLE_NAME} as t3 on t3.{COLUMN_ID} = t2.{SORT_ID}
{(where != ";" ? "where " : "")}{where}");

        return await GetDataAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns every view row, minus excluded links, with ___has_child set to 1 when some view row
    /// has columnRelUp equal to this row's columnRelKey, and 0 otherwise. The child test looks at
    /// the whole view, so the exclusion list does not affect it.
    /// </summary>
    public async Task<SchemableRelationalOutcome> GetBranchAsync(
        CommandArguments arguments,
        TableSchema tableSchema,
        string[] columns,
        string columnRelKey,
        string columnRelUp,
        DocumentListAdjuster dataAdjuster,
        int[] exLinks,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);

        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        string mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;

        string selectedColumns = "d.*";

        if (columns is not null)
        {
            string[] filteredColumns = columns.Where(c => tableSchema.Columns.ContainsKey(c)).Select(c => "d.[" + c + "]").ToArray();
            selectedColumns = $"d.{COLUMN_ID}, " + string.Join(", ", filteredColumns);
        }

        string where = exLinks?.Length > 0
                           ? $"where d.{mergingColumn} not in ({string.Join(",", exLinks)});"
                           : ";";

        var sb = new StringBuilder();
        sb.AppendLine($@"
select {selectedColumns},
    case 
        when exists (
            select 1
            from (
                select t.*
                from {CURRENT_TABLE_NAME} as t2
                inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t2.{SORT_ID}
                left join {INSTANCE_TABLE_NAME} as t3 on t3.{COLUMN_ID} = t2.{SORT_ID}
            ) as child
            where child.{columnRelUp} = d.{columnRelKey}
        ) then 1
        else 0
    end as {m_columnHasChild}
from (
    select t.*
    from {CURRENT_TABLE_NAME} as t2
    inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t2.{SORT_ID}
    left join {INSTANCE_TABLE_NAME} as t3 on t3.{COLUMN_ID} = t2.{SORT_ID}
) as d
{where}");

        return await GetDataAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Groups the view by groupColumns and selects the given column texts, limited to marked rows
    /// when at least one view row is marked. Both arrays go into the SQL unquoted and joined with
    /// commas.
    /// </summary>
    public async Task<SchemableRelationalOutcome> GetLinksAsync(
        CommandArguments arguments,
        string[] columns,
        string[] groupColumns,
        string columnChecked,
        DocumentListAdjuster dataAdjuster,
        int[] exLinks,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        // Without group columns the group by clause would be empty, so the call is refused before
        // anything runs.
        if (groupColumns is null || groupColumns.Length == 0)
        {
            throw new ArgumentNullException(nameof(groupColumns));
        }

        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);

        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        string mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;

        string script = $"select count(*) from {CURRENT_TABLE_NAME} where {columnChecked} = 1;";
        object checkedRowsCount = await ExecuteScalarAsync(arguments, script, cancellationToken).ConfigureAwait(false);

        // The unboxing cast needs the scalar to be a boxed long; any other boxed numeric type
        // throws InvalidCastException.
        bool isChecked = (long) checkedRowsCount > 0;
        string checkCondition = isChecked ? "where " + columnChecked + " = 1" : "";

        // With marks: "where mark = 1", plus "and link not in (...)" when there are exclusions.
        // Without marks: only the exclusion, or no clause at all.
        string condition = !isChecked
                               ? exLinks?.Length > 0
                                     ? $"where {mergingColumn} not in ({string.Join(",", exLinks)})"
                                     : ""
                               : exLinks?.Length > 0
                                   ? $"{checkCondition} and {mergingColumn} not in ({string.Join(",", exLinks)})"
                                   : checkCondition;

        var sb = new StringBuilder();
        sb.AppendLine($@"
select {string.Join(",", columns)}
from (
    select t.*
    from {CURRENT_TABLE_NAME} as t2
    inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t2.{SORT_ID}
    left join {INSTANCE_TABLE_NAME} as t3 on t3.{COLUMN_ID} = t2.{SORT_ID}
)
{condition}
group by {string.Join(",", groupColumns)}");

        return await GetDataAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Sums each requested schema column over the view, except the merging column, and returns one
    /// row whose columns keep their names. checkedOnly limits the sums to rows with columnChecked =
    /// 1, and exLinks removes the listed links. columns must not be null, because it is enumerated
    /// directly.
    /// </summary>
    public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(
        CommandArguments arguments,
        TableSchema tableSchema,
        DocumentListAdjuster dataAdjuster,
        string[] columns,
        string columnChecked,
        bool checkedOnly,
        int[] exLinks,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);

        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        string mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;

        // Фильтруем переданные колонки, находящиеся в схеме
        var filteredColumns = columns.Where(tableSchema.Columns.ContainsKey).Select(c => c ?? "").ToArray();
        // Выбираем только те колонки, которые в sum()
        string[] columnsWithSum = filteredColumns
            .Where(column => column != mergingColumn)
            .Select(column => "sum(" + column + ") as " + column)
            .ToArray();
        // No column to sum: no summary table, as the select of no columns gives on PostgreSQL.
        if (columnsWithSum.Length == 0)
            return new SchemableRelationalOutcome { Data = new DataSet() };
            
        // For example, exLinks [4] with checkedOnly and merging column link gives "link not in (4)
        // and mark = 1".
        string where = exLinks?.Length > 0
                           ? $"{mergingColumn} not in ({string.Join(",", exLinks)})"
                           : "";
        where += exLinks?.Length > 0 && checkedOnly ? " and " : "";
        where += checkedOnly ? $"{columnChecked} = 1" : "";

        var sb = new StringBuilder();
        sb.AppendLine($@"BEGIN TRANSACTION;
select {(columnsWithSum.Length > 0 ? string.Join(',', columnsWithSum) : "*")}
from
(
    select t.*
    from {CURRENT_TABLE_NAME} as t2
    inner join {MAIN_TABLE_NAME} as t on t.{COLUMN_ID} = t2.{SORT_ID}
    left join {INSTANCE_TABLE_NAME} as t3 on t3.{COLUMN_ID} = t2.{SORT_ID}
) as subquery{(where.Length > 0 ? $" where {where};" : ";")}
COMMIT;");

        return await GetDataAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds grouped totals over the view: a sum per sum column plus a row count. Optional
    /// subtotal levels come from grouping columns flagged true, and a grand total row is added.
    /// Totals cover only marked rows once usr_instance holds any row.
    /// </summary>
    public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(
        CommandArguments arguments,
        DocumentListAdjuster dataAdjuster,
        Dictionary<string, bool> groupingColumns,
        string[] sumColumns,
        string columnChecked,
        int[] exLinks,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);

        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        bool hasCCUnique = !string.IsNullOrEmpty(closeCodeUnique);
        string mergingColumn = hasCCUnique ? closeCodeUnique : closeCode;

        var sb = new StringBuilder();

        bool checkedOnly = false;
        // Any row in usr_instance switches the totals to marked rows only; the unboxing cast
        // expects count(*) as a long.
        var checkedCount = await ExecuteScalarAsync(arguments,
                                                    $"select count(*) from {INSTANCE_TABLE_NAME}", cancellationToken).ConfigureAwait(false);
        if ((long) checkedCount > 0) { checkedOnly = true; }

        var grColumns = new List<string?>();
        var grColumnsWithCheck = new List<string?>();
        var grColumnsWithToggleCheck = new List<string?>();

        // Column names are normalized by FixColumnNameCase and de-duplicated. Columns flagged true
        // also get subtotal levels, in the dictionary's enumeration order.
        if (groupingColumns is not null)
        {
            foreach (var groupingColumn in groupingColumns)
            {
                var column = ColumnNameFixer.FixColumnNameCase(groupingColumn.Key);

                if (!grColumns.Contains(column                       )) { grColumns.Add(column); }
                if (!grColumnsWithCheck.Contains(column              )) { grColumnsWithCheck.Add(column); }
                if (groupingColumn.Value) { grColumnsWithToggleCheck.Add(column); }
            }
        }
            
        // Sum columns are normalized and de-duplicated the same way as grouping columns.
        var sumColumnsList = new List<string?>();
        foreach (string? c in sumColumns)
        {
            string column = ColumnNameFixer.FixColumnNameCase(c);
            if (!sumColumnsList.Contains(column)) { sumColumnsList.Add(column); }
        }
        sumColumns = sumColumnsList.ToArray();

        foreach (string? column in sumColumns)
        {
            if (!grColumns.Contains(column)) { grColumns.Add(column); }
        }

        // Each sum reads and names the prefixed column, so the view must hold columns named with
        // SummaryBuilder.PREFIX_COL_SUM in front. With no sum columns the null seed is kept, and
        // only the count remains after the append below.
        var columnsWithSum = sumColumns.Aggregate((string?)null, (s, c) => $@"{s}
                    sum(""{SummaryBuilder.PREFIX_COL_SUM}{c}"") as ""{SummaryBuilder.PREFIX_COL_SUM}{c}"", ");
        columnsWithSum += "count(__ID) as __count";

        string where = exLinks?.Length > 0
                           ? $"{mergingColumn} not in ({string.Join(",", exLinks)})"
                           : "";
        where += exLinks?.Length > 0 && checkedOnly ? " and " : "";
        where += checkedOnly ? $"{columnChecked} = 1" : "";

        // With grouping columns, a CTE unions the detail groups, the optional subtotal levels and
        // a grand total, then orders them.
        if (grColumnsWithCheck.Count > 0)
        {
            sb.AppendLine($@"with totals as (
     select {string.Join(", ", grColumnsWithCheck)}, {columnsWithSum}
     from (
         {@"select t.*
from usr_current as t2
inner join Table1 as t on t.__ID = t2.__SORT_ID
left join usr_instance as t3 on t3.__ID = t2.__SORT_ID"}
     )
     {(where.Length > 0 ? $"where {where}" : "")}
     group by {string.Join(", ", grColumnsWithCheck)}");

            var unionParts = new List<string?>();
                
            if (grColumnsWithToggleCheck.Count > 0)
            {
                sb.AppendLine(@"
union all
");

                // Levels run from all toggled columns down to one. With toggled [A, B] and
                // grouping [A, B, C], level 2 groups by A, B with one trailing null, and level 1
                // groups by A with two. The nulls fill the trailing positions, so the columns line
                // up only when the toggled columns lead the grouping columns in the same order.
                int currentLevel = grColumnsWithToggleCheck.Count;
                while (currentLevel > 0)
                {
                    var columnsUsed = grColumnsWithToggleCheck.Take(currentLevel).ToList();
                    var columnsNull = new List<string?>(Enumerable.Repeat("null", grColumnsWithCheck.Count - currentLevel));

                    unionParts.Add($@"select 
    {string.Join(", ", columnsUsed)}, 
    {(columnsNull.Count > 0 ? $"{string.Join(", ", columnsNull)}," : "")} 
    {columnsWithSum}
from (
    {@"select t.*
from usr_current as t2
inner join Table1 as t on t.__ID = t2.__SORT_ID
left join usr_instance as t3 on t3.__ID = t2.__SORT_ID"}
)
{(where.Length > 0 ? $"where {where}" : "")}
group by {string.Join(", ", columnsUsed)}");
                 
                    currentLevel--;
                }
            }

            // The grand total, with every grouping column null, sorts last. Within the rest, "col
            // is null, col" for each column places each subtotal after its detail rows. With
            // grouping {A: true, B: false}, the A=1 details come first, then the A=1 subtotal with
            // B null, then the next A value, and the grand total last.
            List<string?> conditions = grColumnsWithCheck.Select(grColumn => $"{grColumn} is null, {grColumn}").ToList();
                
            sb.AppendLine($@"{string.Join("\n\nunion all\n\n", unionParts)}

union all

select {string.Join(", ", Enumerable.Repeat("null", grColumnsWithCheck.Count))}, {columnsWithSum}
from (select t.* from {CURRENT_TABLE_NAME} as t2 inner join Table1 as t on t.__ID = t2.__SORT_ID)
{(where.Length > 0 ? $"where {where}" : "")}
)

select * from totals
order by
    case
        when {string.Join(" and ", grColumnsWithCheck.Select(col => $"{col} is null"))} then 1
        else 0
    end,
    {string.Join(", ", conditions)}");
        }
        else
        {
            // Without grouping columns the result is a single row of sums and the count.
            sb.AppendLine($@"select {columnsWithSum}
from (
    {@"select t.*
from usr_current as t2
inner join Table1 as t on t.__ID = t2.__SORT_ID
left join usr_instance as t3 on t3.__ID = t2.__SORT_ID"}
)
{(where.Length > 0 ? $"where {where}" : "")}");
        }

        return await GetDataAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Touches no database. Returns the distinct non-empty values as a list in an already completed
    /// task.
    /// </summary>
    public Task<List<string>> WriteLinksAsync(
        ColumnSchema schema,
        List<string[]> values,
        List<string> links)
    {
        // A call needs at least one of the two lists; when both are null it throws
        // ArgumentNullException.
        if (values is null && links is null)
        {
            throw new ArgumentNullException(nameof(links));
        }
            
        var tableSchema = new TableSchema
        {
            [schema.ColumnName] = schema
        };
            
        DataTable? dataTable = tableSchema.CreateDataTableBySchema();
        // values supplies the second element of each array. links is used only when values is
        // null.
        IEnumerable<string> uniqueValues = values?.Select(value => value[1]) ?? links;
        var uniqueLinks = new List<string>();

        foreach (string? value in uniqueValues.Distinct())
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Each distinct non-empty value is converted to the type of the schema column. A
                // value that doesn't convert throws and fails the whole call, so a returned list
                // holds only convertible values.
                dataTable.Rows.Add(Convert.ChangeType(value, Type.GetTypeCode(schema.DataType2)));
                uniqueLinks.Add(value);
            }
        }

        var result = Task.FromResult(uniqueLinks);
            
        return result;
    }

    /// <summary>
    /// Merges the changed rows from a separate temp file into the main Table1, rebuilds
    /// usr_current, and returns the total and filtered counts. It holds two connections, one per
    /// file, each disposed in its own finally.
    /// </summary>
    public async Task<Tuple<int, int>> UpdateRecordsAsync(
        CommandArguments arguments,
        TableSchema updTableSchema,
        TableSchema tableSchema,
        DocumentListAdjuster dataAdjuster,
        string columnChecked,
        string columnCheckedOrder,
        string filterCondition,
        string[] filterColumns,
        string dataBase,
        int[] exLinks,
        CancellationToken cancellationToken
    )
    {
        // The changed rows live in a second temp file whose key ends in "_changed"; arguments2
        // then points at the main cache file.
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase + "_changed");
        var arguments2 = new CommandArguments(arguments);
        arguments2.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);
        
        DbAccess dbAccess = GetDbAccess(arguments);
        DbAccess dbAccess2 = GetDbAccess(arguments2);
        
        DbConnection cn = await dbAccess.GetOpenConnectionAsync(arguments,
                                                                cancellationToken).ConfigureAwait(false);
        
        try
        {
            DbConnection cn2 = await dbAccess2.GetOpenConnectionAsync(arguments2,
                                                                     cancellationToken).ConfigureAwait(false);
            
            try
            {
                string closeCode = dataAdjuster.CloseCode;
                string closeCodeUnique = dataAdjuster.CloseCodeUnique;

                // The unique code is used for matching only when the changed rows carry it.
                bool hasCcUnique = !string.IsNullOrEmpty(closeCodeUnique) && updTableSchema.Contains(closeCodeUnique);
                string mergingColumn = hasCcUnique ? closeCodeUnique : closeCode;

                string script;

                bool hasFilter = filterCondition?.Length > 0;
                var sb = new StringBuilder();

                sb.AppendLine("select * from Table1");
                DataSet updDs = await dbAccess.ExecuteDataSetAsync(arguments,
                    cn, null, CommandType.Text,
                    sb.ToString(),
                    1, cancellationToken)
                    .ConfigureAwait(false);
                
                sb.Clear();
                var updRowsCount = 0;
                    
                // A null set, no tables or an empty first table all leave the count at 0, which
                // skips the merge and rebuild.
                if (updDs?.Tables is {Count: >= 1} tables && tables[0]?.Rows is {Count: > 0})
                {
                    updRowsCount = Convert.ToInt32(updDs.Tables[0].Rows.Count);
                }

                if (updRowsCount > 0)
                {
                    sb.AppendLine("select * from Table1");
                    DataTable dt = await dbAccess2.ExecuteDataTableAsync(arguments2,
                        cn2, CommandType.Text,
                        sb.ToString(), 1, 
                        cancellationToken)
                        .ConfigureAwait(false);
                    
                    sb.Clear();
                    // Each changed row replaces the first main row with the same merging value, or
                    // is appended. ItemArray copies by position, so both Table1 copies must share
                    // their column order. The filter puts the value in unquoted, which suits
                    // numeric keys.
                    foreach (DataRow row in updDs.Tables[0].Rows)
                    {
                        object value = row[mergingColumn];
                        DataRow[] matchingRows = dt.Select($"{mergingColumn} = {value}");

                        if (matchingRows.Length > 0)
                        {
                            DataRow newRow = matchingRows[0];
                            newRow.ItemArray = row.ItemArray;
                        }
                        else
                        {
                            dt.Rows.Add(row.ItemArray);
                        }
                    }

                    // __ID is dropped so the bulk write below does not carry the old ids.
                    dt.Columns.Remove(COLUMN_ID);

                    // Table1 is emptied and rewritten with the merged rows. usr_current is then
                    // refilled as an initial fill with the exclusions and, when filter columns are
                    // given, the filter text.
                    script = "delete from Table1;";
                    await ExecuteNonQueryAsync(arguments2, script, cancellationToken).ConfigureAwait(false);
                        
                    await dbAccess2.WriteToServerAsync(arguments2,
                        cn2, dt, MAIN_TABLE_NAME, cancellationToken, null).ConfigureAwait(false);

                    script = exLinks?.Length > 0 ? $"where t.{mergingColumn} not in ({string.Join(",", exLinks)})" : null;

                    if (filterColumns is not null && filterColumns.Length > 0) script = script is null ? "where " + filterCondition : script + " and " + filterCondition;
                    script = ListCacheSQLiteHelper.FillCurrentTableWithData(tableSchema, columnChecked, columnCheckedOrder, script, true);

                    await ExecuteNonQueryAsync(arguments2, script, cancellationToken).ConfigureAwait(false);
                }

                // The filtered count is taken only when filter columns are given. With empty
                // filter text it is replaced by the total.
                var filteredRowsCount = 0;

                if (filterColumns is not null && filterColumns.Length > 0)
                {
                    script = ListCacheSQLiteHelper.GetMainTableCountData(filterCondition);
                    object amountCurrentData = await ExecuteScalarAsync(arguments2, script, cancellationToken).ConfigureAwait(false);

                    filteredRowsCount = Convert.ToInt32(amountCurrentData);
                }

                script = ListCacheSQLiteHelper.GetMainTableCountData(null);
                object amountCurrentData2 = await ExecuteScalarAsync(arguments2, script, cancellationToken).ConfigureAwait(false);

                var rowsCount = Convert.ToInt32(amountCurrentData2);

                filteredRowsCount = hasFilter ? filteredRowsCount : rowsCount;

                return new Tuple<int, int>(rowsCount, filteredRowsCount);
            }
            finally
            {
                if (cn2 is not null)
                {
                    await cn2.DisposeAsync();
                }
            }
        }
        finally
        {
            if (cn is not null)
            {
                await cn.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Looks up the Table1 ids of the rows in tableMarked by their close code and marks them
    /// through the id overload. An empty table returns at once.
    /// </summary>
    public async Task MarkRecordsAsync(
        CommandArguments arguments,
        DocumentListAdjuster dataAdjuster,
        string columnChecked,
        string columnCheckedOrder,
        DataTable tableMarked,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        if (tableMarked.Rows.Count == 0)
        {
            return;
        }
        
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);
        DbAccess dbAccess = GetDbAccess(arguments);
        var sb = new StringBuilder();

        string closeCode = dataAdjuster.CloseCode;
        string closeCodeUnique = dataAdjuster.CloseCodeUnique;

        // Here the plain close code is preferred and the unique code is only a fallback, the
        // reverse of the other methods.
        string mergingColumn = string.IsNullOrEmpty(closeCode) ? closeCodeUnique : closeCode;
        // Field<int> requires the column to hold ints; a null or a value of another type throws.
        var checkedLinks = tableMarked.AsEnumerable().Select(row => row.Field<int>(mergingColumn)).ToArray();

        // Ids are looked up by closeCode while the values were read from mergingColumn. When
        // closeCode is non-empty, these are the same column.
        sb.AppendLine(
            $@"
select {COLUMN_ID} 
from {MAIN_TABLE_NAME} 
where {closeCode} in ({string.Join(",", checkedLinks)})");
        DataTable dataTableIds = await dbAccess.ExecuteDataTableAsync(arguments,
            null, CommandType.Text,
            sb.ToString(),
            1, cancellationToken).ConfigureAwait(false);
        
        // The column is read by its lower-case name. DataTable column lookup falls back to a
        // case-insensitive match when no exact one exists.
        long[] checkedIds = dataTableIds.AsEnumerable().Select(row => row.Field<long>(COLUMN_ID.ToLower(CultureInfo.CurrentCulture))).ToArray();

        // Passes the ids on with nothing to uncheck.
        await MarkRecordsAsync(arguments, columnChecked, columnCheckedOrder, checkedIds, null, dataBase, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Marks checkedIds and unmarks uncheckedIds, which are Table1 __ID values, in usr_instance,
    /// usr_current and Table1 with a single script. When both lists are null or empty, nothing
    /// runs.
    /// </summary>
    public async Task MarkRecordsAsync(
        CommandArguments arguments,
        string columnChecked,
        string columnCheckedOrder,
        long[] checkedIds,
        long[] uncheckedIds,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        if ((checkedIds is null || checkedIds.Length == 0) &&
            (uncheckedIds is null || uncheckedIds.Length == 0))
        {
            return;
        }

        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);

        var sb = new StringBuilder();
        string? sqlCheckedOrder = null;

        // Each checked id gets its own insert into usr_instance with mark 1.
        if (checkedIds is not null && checkedIds.Length > 0)
        {
            foreach (long checkedId in checkedIds)
            {
                sb.AppendLine($"insert into {INSTANCE_TABLE_NAME} ({COLUMN_ID}, {columnChecked}) values ({checkedId}, 1);");
            }

            // Each newly checked view row gets an order equal to its rank by usr_current.__ID
            // among the checked ids, plus the largest order already in usr_current. The new marks
            // therefore continue after the existing ones.
            if (!string.IsNullOrEmpty(columnCheckedOrder))
                sqlCheckedOrder = $@",
    {columnCheckedOrder} = (select rn.rn
                                from (select rn.{COLUMN_ID},
                                             row_number() over(order by rn.{COLUMN_ID}) as rn
			                                 from {CURRENT_TABLE_NAME} rn
                                      where {SORT_ID} in ({string.Join(", ", checkedIds)})
                                      ) rn
                                 where rn.{COLUMN_ID} = {CURRENT_TABLE_NAME}.{COLUMN_ID}
                                ) + coalesce((select max(tmax.{columnCheckedOrder}) from {CURRENT_TABLE_NAME} tmax), 0)";

            // Marks and orders go to usr_current first, matched by __SORT_ID, and are then copied
            // into Table1 for the same ids. Table1 is updated second because it reads from the
            // rows just written.
            sb.AppendLine($@"
update {CURRENT_TABLE_NAME} set {columnChecked} = 1{sqlCheckedOrder} where {SORT_ID} in ({string.Join(", ", checkedIds)});
update {MAIN_TABLE_NAME}
set {columnChecked} = (select {columnChecked} from {CURRENT_TABLE_NAME} where {CURRENT_TABLE_NAME}.{SORT_ID} = {MAIN_TABLE_NAME}.{COLUMN_ID})
    {(sqlCheckedOrder is null ? "" : $", {columnCheckedOrder} = (select {columnCheckedOrder} from {CURRENT_TABLE_NAME} where {CURRENT_TABLE_NAME}.{SORT_ID} = {MAIN_TABLE_NAME}.{COLUMN_ID})")}
where {MAIN_TABLE_NAME}.{COLUMN_ID} in ({string.Join(", ", checkedIds)});");
        }

        // Unchecking removes the ids from usr_instance and sets the mark to 0 in usr_current and
        // Table1, and the order column to 0 when there is one.
        if (uncheckedIds is not null && uncheckedIds.Length > 0)
        {
            sb.AppendLine($"delete from {INSTANCE_TABLE_NAME} where {COLUMN_ID} in ({string.Join(", ", uncheckedIds)});");
            if(!string.IsNullOrEmpty(columnCheckedOrder)){
                sqlCheckedOrder = ", " + columnCheckedOrder + " = 0";
            }

            sb.AppendLine($@"
update {CURRENT_TABLE_NAME} set {columnChecked} = 0{sqlCheckedOrder} where {SORT_ID} in ({string.Join(", ", uncheckedIds)});
update {MAIN_TABLE_NAME} set {columnChecked} = 0{sqlCheckedOrder} where {COLUMN_ID} in ({string.Join(", ", uncheckedIds)});");
        }

        await ExecuteNonQueryAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Applies a bulk marking mode around the clicked record. The view is updated first, then
    /// usr_instance is synced from it and Table1 takes the view's marks.
    /// </summary>
    public async Task MarkRecordsAsync(
        CommandArguments arguments,
        string columnChecked,
        string columnCheckedOrder,
        long recordId,
        CheckingMode mode,
        string dataBase,
        CancellationToken cancellationToken
    )
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);
        var sb = new StringBuilder();
        
        // Despite the variable's name, the scalar is the usr_current.__ID of the row whose
        // __SORT_ID is recordId; the range modes compare against it.
        string sqlSelectId = $"select {COLUMN_ID} from {CURRENT_TABLE_NAME} where {SORT_ID} = {recordId};";
        object dataTableRowsCount = await ExecuteScalarAsync(arguments, sqlSelectId, cancellationToken).ConfigureAwait(false);

        var modeCheck = mode;

        string? sqlCheckedOrder = null;
        string? script = null;

        // Each case prepares an order expression and a mark update. The order is applied first,
        // below, because its ranking counts only rows that are still unmarked.
        switch (modeCheck)
        {
            case CheckingMode.ThisOne:
                sqlCheckedOrder = SetCheckedOrders(mode, columnChecked, columnCheckedOrder);
                // This script marks every usr_current row that isn't already 1.
                script = $"update {CURRENT_TABLE_NAME} set {columnChecked} = 1 where coalesce({columnChecked}, 0) <> 1;";
                break;

            case CheckingMode.None:
                sqlCheckedOrder = SetCheckedOrders(mode, columnChecked, columnCheckedOrder);
                script = $"update {CURRENT_TABLE_NAME} set {columnChecked} = 0 where coalesce({columnChecked}, 1) <> 0;";
                break;

            case CheckingMode.Invert:
                // set checked order
                sqlCheckedOrder = SetCheckedOrders(mode, columnChecked, columnCheckedOrder);
                // Flips 0 and 1 with a bitwise not masked by 1: 1 gives -2 & 1 = 0, and 0 gives -1
                // & 1 = 1. Any other value, null included, is kept.
                script = @$"update {CURRENT_TABLE_NAME}
set {columnChecked} = case when {columnChecked} in (0, 1) then (~{columnChecked})&1 else {columnChecked} end;";
                break;

            case CheckingMode.Above:
            case CheckingMode.Below:
                // Below compares with <= and Above with >= against the clicked row's
                // usr_current.__ID, so the clicked row is included.
                string sqlSigh = modeCheck == CheckingMode.Below ? "<" : ">";

                // set checked order
                sqlCheckedOrder = SetCheckedOrders(mode, columnChecked, columnCheckedOrder, dataTableRowsCount);

                // sql запрос для пометки всех строк ниже/выше выбранной
                script = $@"update {CURRENT_TABLE_NAME} set {columnChecked} = 1 
                                     where coalesce({columnChecked}, 0) <> 1 and {COLUMN_ID} {sqlSigh}= {dataTableRowsCount};";
                break;

            // The nearest marked positions before and after the clicked row bound the range, and
            // the rows strictly between them are marked. With marks at 3 and 9 and a click at 6,
            // rows 4 to 8 are marked. A missing bound falls back to the clicked position.
            case CheckingMode.ToPrevChecked:
                // set checked order
                var sqlLastCheckedId = @$"
select max({COLUMN_ID}) from {CURRENT_TABLE_NAME} where {COLUMN_ID} < {dataTableRowsCount} and {columnChecked} = 1";
                object dtLastCheckedId = await ExecuteScalarAsync(arguments, sqlLastCheckedId, cancellationToken).ConfigureAwait(false);
                var sqlNextCheckedId = @$"
select min({COLUMN_ID}) from {CURRENT_TABLE_NAME} where {COLUMN_ID} > {dataTableRowsCount} and {columnChecked} = 1";
                object dtNextCheckedId = await ExecuteScalarAsync(arguments, sqlNextCheckedId, cancellationToken).ConfigureAwait(false);
                
                dtLastCheckedId = dtLastCheckedId == DBNull.Value ? dataTableRowsCount : dtLastCheckedId;
                dtNextCheckedId = dtNextCheckedId == DBNull.Value ? dataTableRowsCount : dtNextCheckedId;

                sqlCheckedOrder = SetCheckedOrders(mode, columnChecked, columnCheckedOrder, null, dtLastCheckedId, dtNextCheckedId);

                script = $@"update {CURRENT_TABLE_NAME} set {columnChecked} = 1 
                                     where coalesce({columnChecked}, 0) <> 1 and {COLUMN_ID} > {dtLastCheckedId} and {COLUMN_ID} < {dtNextCheckedId};";
                break;

        }

        // Goes first so that its ranking of unmarked rows sees the state before the mark script
        // runs.
        if (!string.IsNullOrEmpty(columnCheckedOrder))
        {
            sb.AppendLine(
                            $"update {CURRENT_TABLE_NAME} set {sqlCheckedOrder};");
        }

        if (!string.IsNullOrEmpty(script))
        {
            sb.AppendLine(script); 
        }

        if (sb.Length > 0)
        {
            // Syncs usr_instance with the view. Existing rows take the view's mark, and view rows
            // missing from it are inserted. Table1 then takes the marks, and the orders when an
            // order column exists. Finally, rows marked 0 are removed from usr_instance.
            sb.AppendLine($@"
update {INSTANCE_TABLE_NAME}
set {columnChecked} = (select {columnChecked} from {CURRENT_TABLE_NAME} where {CURRENT_TABLE_NAME}.{SORT_ID} = {INSTANCE_TABLE_NAME}.{COLUMN_ID})
where exists (select 1 from {CURRENT_TABLE_NAME} where {CURRENT_TABLE_NAME}.{SORT_ID} = {INSTANCE_TABLE_NAME}.{COLUMN_ID});

insert into {INSTANCE_TABLE_NAME} ({COLUMN_ID}, {columnChecked})
select {SORT_ID}, {columnChecked} from {CURRENT_TABLE_NAME}
where {SORT_ID} not in (select {COLUMN_ID} from {INSTANCE_TABLE_NAME});
");
            sb.AppendLine($@"
update {MAIN_TABLE_NAME} set {columnChecked} = {CURRENT_TABLE_NAME}.{columnChecked}
{(sqlCheckedOrder is null ? "" : $", {columnCheckedOrder} = {CURRENT_TABLE_NAME}.{columnCheckedOrder}")}
from {CURRENT_TABLE_NAME}
where {CURRENT_TABLE_NAME}.{SORT_ID} = {MAIN_TABLE_NAME}.{COLUMN_ID};
");
            sb.AppendLine($@"
delete from {INSTANCE_TABLE_NAME} where {columnChecked} = 0;
");
            await ExecuteNonQueryAsync(arguments, sb.ToString(), cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Drops the three cache tables from the temp file when they exist. The names are written
    /// literally and must match the constants.
    /// </summary>
    public async Task CleanAsync(CommandArguments arguments, string dataBase, CancellationToken cancellationToken)
    {
        arguments.ConnectionSettings.DataBase = ListCacheSQLiteHelper.GetPathToTempDb(dataBase);
        DbAccess dbAccess = GetDbAccess(arguments);
        DbConnection cn = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);

        try
        {
            await ExecuteNonQueryAsync(arguments, @"
drop table if exists Table1;
drop table if exists usr_current;
drop table if exists usr_instance;", cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            if (cn is not null)
            {
                await cn.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Runs a script through a data reader on a fresh connection and loads what it returns into a
    /// SchemableRelationalOutcome. The await using disposes the reader before the finally disposes
    /// the connection.
    /// </summary>
    private async Task<SchemableRelationalOutcome> GetDataAsync(CommandArguments arguments, string script, CancellationToken cancellationToken)
    {
        DbAccess dbAccess = GetDbAccess(arguments);
        DbConnection cn = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
        
        try
        {
            var result = new SchemableRelationalOutcome();

            await using DbDataReader dataReader = await dbAccess.ExecuteDataReaderAsync(arguments, cn,
                CommandType.Text,
                script, 0,
                cancellationToken).ConfigureAwait(false);

            await result.ReadAsync(dataReader, null, cancellationToken).ConfigureAwait(false);

            return result;
        }
        finally
        {
            if (cn is not null)
            {
                await cn.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Runs a script that may hold several statements on a fresh connection, disposed afterwards.
    /// </summary>
    private async Task ExecuteNonQueryAsync(CommandArguments arguments, string script, CancellationToken cancellationToken)
    {
        DbAccess dbAccess = GetDbAccess(arguments);
        DbConnection cn = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);

        try
        {
            await dbAccess.ExecuteNonQueryAsync(arguments, cn, CommandType.Text, script, cancellationToken);
        }
        finally
        {
            if (cn is not null)
            {
                await cn.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Returns the raw scalar. Callers either pass it to Convert.ToInt32, unbox it to long, or
    /// compare it to DBNull.Value for an aggregate over no rows.
    /// </summary>
    private async Task<object> ExecuteScalarAsync(
        CommandArguments arguments,
        string script,
        CancellationToken cancellationToken
    )
    {
        DbAccess dbAccess = GetDbAccess(arguments);
        DbConnection cn = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);

        try
        {
            return await dbAccess.ExecuteScalarAsync(arguments,
                                                     cn, null, CommandType.Text, script, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            if (cn is not null)
            {
                await cn.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Turns sort pairs into an order by list, keeping only columns in the schema; true means
    /// ascending. [("numDoc", false), ("name", true)] gives "cast(t.numDoc as integer) DESC, t.name
    /// ASC". Returns null when nothing is given or nothing survives the schema check.
    /// </summary>
    private static string? GetSortColumns(
        TableSchema tableSchema,
        Tuple<string, bool>[] arrSortColumns
    )
    {
        if (!(arrSortColumns?.Length > 0))
        {
            return null;
        }

        Tuple<string, bool>[] aSortColumns = arrSortColumns
                                             .Where(arrSortColumn => tableSchema.Columns.ContainsKey(arrSortColumn.Item1))
                                             .Select(arrSortColumn => new Tuple<string, bool>(arrSortColumn.Item1, arrSortColumn.Item2))
                                             .ToArray();
        
        string? sortColumns = string.Join(", ", aSortColumns.Select(t =>
        {
            string arrow = t.Item2 ? "ASC" : "DESC";
            // Columns whose name starts with "num" are sorted as integers, so "10" comes after
            // "9".
            string coname = t.Item1.StartsWith("num") ? "cast(t." + t.Item1 + " as integer)" : "t." + t.Item1;
            return coname + " " + arrow;
        }));

        return string.IsNullOrEmpty(sortColumns) ? null : sortColumns;
    }
    
    /// <summary>
    /// Builds the "order = expression" fragment for a mode, or null when there is no order column.
    /// The template ranks unmarked view rows by __ID and adds the current largest order. The
    /// literal word condition inside it is a placeholder that each case replaces with an extra
    /// filter or removes.
    /// </summary>
    private string? SetCheckedOrders(
        CheckingMode mode,
        string columnChecked,
        string? columnCheckedOrder,
        object? id = null,
        object? topId = null,
        object? bottomId = null
    )
    {
        if (string.IsNullOrEmpty(columnCheckedOrder))
        {
            return null;
        }

        var sqlCheckedOrder = columnCheckedOrder + " =";
        string cOLCheck = $@"(
                    select rn.rn
                    from (
                        select rn.{COLUMN_ID}, row_number() over(order by rn.{COLUMN_ID}) as rn
                        from {CURRENT_TABLE_NAME} rn
                        where coalesce(""{columnChecked}"", 0) <> 1 {"condition"}
                    ) rn
                    where rn.{COLUMN_ID} = {CURRENT_TABLE_NAME}.{COLUMN_ID}
                ) + coalesce((select max(tmax.""{columnCheckedOrder}"") from {CURRENT_TABLE_NAME} tmax), 0)";

        switch (mode)
        {
            case CheckingMode.ThisOne:
                cOLCheck = cOLCheck.Replace("condition", null, StringComparison.Ordinal);
                break;

            case CheckingMode.None:
                // None sets every order to 0.
                cOLCheck = "0";
                break;

            // Invert gives an order only to rows that are 0 now, which are the ones about to
            // become marked; all others get 0.
            case CheckingMode.Invert:
                cOLCheck = cOLCheck.Replace("condition", null, StringComparison.Ordinal);
                cOLCheck = $@"
                            case when {columnChecked} = 0
                                then {cOLCheck}
                                else 0
                            end";
                break;

            case CheckingMode.Above:
            case CheckingMode.Below:
                var sqlSigh = mode == CheckingMode.Below ? "<" : ">";
                // Uses the same bound as the mark script, so the ranked rows are exactly the rows
                // that get marked.
                cOLCheck = cOLCheck.Replace("condition", $"and {COLUMN_ID} {sqlSigh}= {id}", StringComparison.Ordinal);
                break;

            case CheckingMode.ToPrevChecked:
                // Both bounds are exclusive, matching the range of the ToPrevChecked mark script.
                cOLCheck = cOLCheck.Replace("condition", $"and {COLUMN_ID} > {topId} and {COLUMN_ID} < {bottomId}", StringComparison.Ordinal);
                break;
        }

        return string.Join(" ", sqlCheckedOrder, cOLCheck);
    }

    /// <summary>
    /// Prepends PREFIX_COL_SRV, so has_child becomes ___has_child.
    /// </summary>
    private static string ToSrv(string columnName)
    {
        return PREFIX_COL_SRV + columnName;
    }
}
