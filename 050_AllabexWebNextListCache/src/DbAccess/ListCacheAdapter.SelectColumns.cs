/*
 * Builds PostgreSQL text fragments that read list-cache rows whose values sit in the jsonb field
 * d.values. Each value is cast to the type that a TableSchema column gives and, when that column
 * has a default, wrapped in coalesce. GetFilterColumns returns extra select items for filter
 * columns. GetSortColumns returns an ORDER BY list over the alias t, plus the matching cast select
 * items through an out parameter. GetDataColumns returns the main select list and reports through
 * fromCache whether any ordinary schema column is involved. Checked, close-code and relation
 * columns are kept apart from the jsonb casts and are read from the data alias or from d.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.Utilities;
using Microsoft.Extensions.Logging;
using System;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace Allabex.WebNext.ListCache.DbAccess
{
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {

        /// <summary>
        /// Returns null when arrFilterColumns is null or empty, or when no entry survives the
        /// checks. Otherwise it returns lines that each start with a comma, so the caller can
        /// append them right after existing select items. Each column becomes
        /// cast(d.values-&gt;&gt;'Name' as type) as "Name", where -&gt;&gt; yields jsonb text. When
        /// the column has a default, that expression is wrapped in coalesce. String defaults go
        /// through StringHelper.ToDBAwareString; other defaults are interpolated as they format.
        /// </summary>
        private static string GetFilterColumns(string[] arrFilterColumns,
      string columnChecked, string closeCode, string closeCodeUnique,
      TableSchema tableSchema, TableSchema tableSchemaNocache, DataSourceTypes originDataSourceType)
        {
            // Starts as null, and += on a null string yields just the appended text, so the first
            // column needs no special case.
            string filterColumns = null;
            if (arrFilterColumns?.Length > 0)
            {
                foreach (var filterColumn in arrFilterColumns)
                {
                    string filterColumnFixCase = ColumnNameFixer.FixColumnNameCase(filterColumn);
                    // A name that normalises to null or empty is skipped rather than producing an
                    // empty cast.
                    if (string.IsNullOrEmpty(filterColumnFixCase))
                    {
                        continue;
                    }
                    // The checked and close-code columns are never read from the jsonb, so they
                    // get no cast item here.
                    if (filterColumnFixCase.Equals(columnChecked, StringComparison.OrdinalIgnoreCase)
                     || filterColumnFixCase.Equals(closeCode, StringComparison.OrdinalIgnoreCase)
                     || filterColumnFixCase.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // tableSchema wins when both schemas hold the column, and a name found in
                    // neither is dropped silently. Example: Price in tableSchema with default 0
                    // yields ", coalesce(cast(d.values->>'Price' as <type>), 0) as "Price"".
                    if (tableSchema != null && tableSchema.Contains(filterColumnFixCase))
                        filterColumns += Utils.IsNullOrDBNull(tableSchema[filterColumnFixCase].DefaultValue) ? $@"
               , cast(d.values->>'{filterColumnFixCase}' as {tableSchema[filterColumnFixCase].ToPgAwareString(originDataSourceType)}) as ""{filterColumnFixCase}""" : $@"
               , coalesce(cast(d.values->>'{filterColumnFixCase}' as {tableSchema[filterColumnFixCase].ToPgAwareString(originDataSourceType)}), {(tableSchema[filterColumnFixCase].DefaultValue as string != null ? StringHelper.ToDBAwareString((string)tableSchema[filterColumnFixCase].DefaultValue) : tableSchema[filterColumnFixCase].DefaultValue)}) as ""{filterColumnFixCase}""";
                    else if (tableSchemaNocache != null && tableSchemaNocache.Contains(filterColumnFixCase))
                        filterColumns += Utils.IsNullOrDBNull(tableSchemaNocache[filterColumnFixCase].DefaultValue) ? $@"
               , cast(d.values->>'{filterColumnFixCase}' as {tableSchemaNocache[filterColumnFixCase].ToPgAwareString(originDataSourceType)}) as ""{filterColumnFixCase}""" : $@"
               , coalesce(cast(d.values->>'{filterColumnFixCase}' as {tableSchemaNocache[filterColumnFixCase].ToPgAwareString(originDataSourceType)}), {(tableSchemaNocache[filterColumnFixCase].DefaultValue as string != null ? StringHelper.ToDBAwareString((string)tableSchemaNocache[filterColumnFixCase].DefaultValue) : tableSchemaNocache[filterColumnFixCase].DefaultValue)}) as ""{filterColumnFixCase}""";
                }
            }
            return filterColumns;
        }

        /// <summary>
        /// Returns the ORDER BY body, or null when no sort key is usable. sortColumnsCast collects
        /// the cast select items for jsonb-backed keys, so the caller can expose them under alias
        /// t. hasDataColumns becomes true when the checked column is among the keys.
        /// </summary>
        private static string GetSortColumns(Tuple<string, bool>[] arrSortColumns,
            string columnChecked, string closeCode, string closeCodeUnique,
            TableSchema tableSchema, TableSchema tableSchemaNocache, DataSourceTypes originDataSourceType, out string sortColumnsCast, out bool hasDataColumns)
        {
            string sortColumns = null;
            sortColumnsCast = null;
            hasDataColumns = false;
            // Tie-breaker column appended when the caller did not sort by a close code: the unique
            // close code if set, else closeCode.
            string idNameForSort = !string.IsNullOrEmpty(closeCodeUnique) ? closeCodeUnique : closeCode;

            // Set when either close code is already a sort key, in which case no tie-breaker is
            // added.
            bool findSortId = false;
            if (arrSortColumns?.Length > 0)
            {
                foreach (var (sortColumn, sortAscending) in arrSortColumns)
                {
                    // Unlike the filter loop, there is no empty check, so the normalised name must
                    // be non-null for the Equals calls below.
                    var sortColumnFixCase = ColumnNameFixer.FixColumnNameCase(sortColumn);

                    // A close-code key adds no cast item but still falls through to the ORDER BY
                    // lines below.
                    if (sortColumnFixCase.Equals(closeCode, StringComparison.OrdinalIgnoreCase) || sortColumnFixCase.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase))
                    {
                        findSortId = true;
                    }
                    else if (sortColumnFixCase.Equals(columnChecked, StringComparison.OrdinalIgnoreCase))
                    {
                        // The checked column comes from the data alias, not the jsonb.
                        // hasDataColumns reports to the caller that a data-qualified item was
                        // emitted.
                        sortColumnsCast += $@"
                   , data.""{sortColumnFixCase}""";
                        hasDataColumns = true;
                    }
                    else if (tableSchema != null && tableSchema.Contains(sortColumnFixCase))
                        sortColumnsCast += Utils.IsNullOrDBNull(tableSchema[sortColumnFixCase].DefaultValue) ? $@"
               , cast(d.values->>'{sortColumnFixCase}' as {tableSchema[sortColumnFixCase].ToPgAwareString(originDataSourceType)}) as ""{sortColumnFixCase}""" : $@"
               , coalesce(cast(d.values->>'{sortColumnFixCase}' as {tableSchema[sortColumnFixCase].ToPgAwareString(originDataSourceType)}), {(tableSchema[sortColumnFixCase].DefaultValue as string != null ? StringHelper.ToDBAwareString((string)tableSchema[sortColumnFixCase].DefaultValue) : tableSchema[sortColumnFixCase].DefaultValue)}) as ""{sortColumnFixCase}""";
                    else if (tableSchemaNocache != null && tableSchemaNocache.Contains(sortColumnFixCase))
                        sortColumnsCast += Utils.IsNullOrDBNull(tableSchemaNocache[sortColumnFixCase].DefaultValue) ? $@"
               , cast(d.values->>'{sortColumnFixCase}' as {tableSchemaNocache[sortColumnFixCase].ToPgAwareString(originDataSourceType)}) as ""{sortColumnFixCase}""" : $@"
               , coalesce(cast(d.values->>'{sortColumnFixCase}' as {tableSchemaNocache[sortColumnFixCase].ToPgAwareString(originDataSourceType)}), {(tableSchemaNocache[sortColumnFixCase].DefaultValue as string != null ? StringHelper.ToDBAwareString((string)tableSchemaNocache[sortColumnFixCase].DefaultValue) : tableSchemaNocache[sortColumnFixCase].DefaultValue)}) as ""{sortColumnFixCase}""";
                    else
                        continue;
                    // Reached only for close-code, checked or schema columns; any other name hit
                    // the continue above and is left out of both outputs.
                    string lowerSortColumn = sortColumnFixCase.ToLower();
                    // Applies to names that start with "num" or contain ".num" or "_num", compared
                    // in lower case so "NumDoc" qualifies.
                    if (lowerSortColumn.StartsWith("num") || lowerSortColumn.Contains(".num") ||
                        lowerSortColumn.Contains("_num"))
                    {
                        var colSchema = tableSchema?[lowerSortColumn] ?? tableSchemaNocache?[lowerSortColumn];
                        // For string-typed columns, two keys go first. The first sorts nulls by a
                        // 0/1 flag. The second is the digit count after leading zeros, via the
                        // regex group of substring. So "0012" has length 2 and sorts before "100"
                        // with length 3, and the plain text key then breaks ties. A value with no
                        // leading digits gets a null length, placed last ascending.
                        if (colSchema != null && colSchema.DataType2 == typeof(string))
                        {
                            sortColumns += $@"
               case when t.""{sortColumnFixCase}"" is null then 0 else 1 end {(sortAscending ? "asc" : "desc")},
               length(substring(t.""{ sortColumnFixCase }"" from '^0*([0-9]+)')) {(sortAscending ? "asc nulls last" : "desc nulls first")},";
                        }
                    }
                    // Every kept key ends with a comma. Nulls come first when ascending and last
                    // when descending.
                    sortColumns += $@"
               t.""{sortColumnFixCase}"" {(sortAscending ? "asc nulls first" : "desc nulls last")},";
                }
            }
            // Without a close-code key, the tie-breaker absorbs the trailing comma. Otherwise the
            // comma is trimmed. Example: [("Name", true)] with closeCode "Code" gives t."Name" asc
            // nulls first, t."Code".
            if (!findSortId)
            {
                // No tie-breaker is added when nothing usable was sorted, so the result stays
                // null.
                if (sortColumns != null)
                    sortColumns += $@"
               t.""{idNameForSort}""";

            }
            else if (sortColumns != null)
                sortColumns = sortColumns.TrimEnd(',');

            return sortColumns;
        }

        /// <summary>
        /// Builds the select list in one of two modes: the caller's columns, or every schema
        /// column. fromCache becomes true when at least one non-special column is in a schema.
        /// Close codes are then read from d; otherwise they come from data under the ToSrv name,
        /// aliased back. tableSchema is dereferenced without a null check, so it must be supplied.
        /// </summary>
        private static string GetDataColumns(TableSchema tableSchema, TableSchema tableSchemaNocache, DataSourceTypes originDataSourceType,
            string closeCode, string closeCodeUnique, string columnChecked, string columnCheckedOrder, string[] columns,
            bool idFromData, out bool fromCache, string relKey = null, string relUp = null)
        {
            fromCache = false;
            StringBuilder sbColumns = new StringBuilder();
            // With idFromData, data.COLUMN_ID leads the list. This is the only place the id column
            // is emitted.
            if (idFromData)
                sbColumns.Append($"\n      {"data." + COLUMN_ID}");

            // The first pass settles fromCache before anything is emitted, so every close-code
            // item uses the same source whatever its position in columns.
            if (columns?.Length > 0)
            {
                foreach (var column in columns)
                {
                    // Null entries and special columns do not count toward fromCache. This pass
                    // compares raw names, while the emitting pass compares normalised ones.
                    if (column == null || column.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) || column.Equals(columnChecked, StringComparison.OrdinalIgnoreCase) || column.Equals(columnCheckedOrder, StringComparison.OrdinalIgnoreCase) || column.Equals(closeCode, StringComparison.OrdinalIgnoreCase)
                        || column.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase)|| column.Equals(relKey, StringComparison.OrdinalIgnoreCase) || column.Equals(relUp, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (tableSchema.Contains(column))
                    {
                        fromCache = true;
                        break;
                    }
                    else if (tableSchemaNocache != null && tableSchemaNocache.Contains(column))
                    {
                        fromCache = true;
                        break;
                    }
                }

                // The second pass emits items in the caller's order.
                foreach (var column in columns)
                {
                    if (string.IsNullOrEmpty(column))
                        continue;
                    string columnFixCase = ColumnNameFixer.FixColumnNameCase(column);
                    if (column.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase))
                        continue;
                    // Checked and checked-order columns always come from the data alias.
                    if (columnFixCase.Equals(columnChecked, StringComparison.OrdinalIgnoreCase) || columnFixCase.Equals(columnCheckedOrder, StringComparison.OrdinalIgnoreCase))
                    {
                        sbColumns.Append($"\n    , data.\"{columnFixCase}\"");
                        continue;
                    }
                    if (columnFixCase.Equals(closeCode, StringComparison.OrdinalIgnoreCase) || columnFixCase.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase))
                    {
                        sbColumns.Append(!fromCache ? $"\n    , data.\"{ToSrv(columnFixCase)}\" as \"{columnFixCase}\"" : $"\n    , d.\"{columnFixCase}\"");
                        continue;
                    }
                    // Relation columns that are not close codes always come from data under the
                    // ToSrv name.
                    if ((columnFixCase.Equals(relKey, StringComparison.OrdinalIgnoreCase) || columnFixCase.Equals(relUp, StringComparison.OrdinalIgnoreCase)) && !columnFixCase.Equals(closeCode, StringComparison.OrdinalIgnoreCase) && !columnFixCase.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase))
                    {
                        sbColumns.Append($"\n    , data.\"{ToSrv(columnFixCase)}\" as \"{columnFixCase}\"");
                        continue;
                    }

                    // Here tableSchemaNocache is consulted before tableSchema, the reverse of the
                    // filter and sort helpers. A column in neither schema produces nothing.
                    if (tableSchemaNocache != null && tableSchemaNocache.Contains(columnFixCase))
                    {
                        sbColumns.Append("\n    , ");
                        // Array columns go through jsonb_to_record, which turns a JSON array into
                        // the declared Postgres array type. The ->> text cast would not do this,
                        // since Postgres array literals use braces.
                        if (tableSchemaNocache[columnFixCase].DataType2 == typeof(Array))
                        {
                            sbColumns.Append($"(select r.{columnFixCase} from jsonb_to_record(d.values) as r({columnFixCase} {tableSchemaNocache[columnFixCase].ToPgAwareString(originDataSourceType)}))");
                        }
                        else
                        {
                            sbColumns.Append(Utils.IsNullOrDBNull(tableSchemaNocache[columnFixCase].DefaultValue) ? $"cast(d.values->>'{columnFixCase}' as {tableSchemaNocache[columnFixCase].ToPgAwareString(originDataSourceType)}) as \"{columnFixCase}\"" : $"coalesce(cast(d.values->>'{columnFixCase}' as {tableSchemaNocache[columnFixCase].ToPgAwareString(originDataSourceType)}), {(tableSchemaNocache[column].DefaultValue as string != null ? StringHelper.ToDBAwareString((string)tableSchemaNocache[column].DefaultValue) : tableSchemaNocache[column].DefaultValue)}) as \"{columnFixCase}\"");
                        }
                    }
                    else if (tableSchema.Contains(columnFixCase))
                    {
                        sbColumns.Append("\n    , ");
                        if (tableSchema[columnFixCase].DataType2 == typeof(Array))
                        {
                            sbColumns.Append($"(select r.{columnFixCase} from jsonb_to_record(d.values) as r({columnFixCase} {tableSchema[columnFixCase].ToPgAwareString(originDataSourceType)}))");
                        }
                        else
                        {
                            sbColumns.Append(Utils.IsNullOrDBNull(tableSchema[columnFixCase].DefaultValue) ? $"cast(d.values->>'{columnFixCase}' as {tableSchema[columnFixCase].ToPgAwareString(originDataSourceType)}) as \"{columnFixCase}\"" : $"coalesce(cast(d.values->>'{columnFixCase}' as {tableSchema[columnFixCase].ToPgAwareString(originDataSourceType)}), {(tableSchema[column].DefaultValue as string != null ? StringHelper.ToDBAwareString((string)tableSchema[column].DefaultValue) : tableSchema[column].DefaultValue)}) as \"{columnFixCase}\"");
                        }
                    }
                }
            }
            else
            {
                // Decides whether the unique close-code line below is active or commented out.
                var closeCodeExists = !string.IsNullOrEmpty(closeCodeUnique);
                // All-columns mode: fromCache becomes true as soon as either schema has one column
                // outside the special set.
                foreach (var column in tableSchema.Columns)
                {
                    var key = column.Key;
                    if (key.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) || key.Equals(columnChecked, StringComparison.OrdinalIgnoreCase) || key.Equals(columnCheckedOrder, StringComparison.OrdinalIgnoreCase) || key.Equals(closeCode, StringComparison.OrdinalIgnoreCase)
                        || key.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase) || key.Equals(relKey, StringComparison.OrdinalIgnoreCase) || key.Equals(relUp, StringComparison.OrdinalIgnoreCase))
                        continue;
                    fromCache = true;
                    break;
                }
                if (tableSchemaNocache != null)
                {
                    foreach (var column in tableSchemaNocache.Columns)
                    {
                        var key = column.Key;
                        if (key.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) || key.Equals(columnCheckedOrder, StringComparison.OrdinalIgnoreCase) || key.Equals(closeCode, StringComparison.OrdinalIgnoreCase)
                            || key.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase) || key.Equals(relKey, StringComparison.OrdinalIgnoreCase) || key.Equals(relUp, StringComparison.OrdinalIgnoreCase))
                            continue;
                        fromCache = true;
                        break;
                    }
                }
                // Emits a fixed block. A line whose column name is empty gets a "--" prefix and
                // becomes a SQL line comment, which keeps the layout without adding an item. The
                // trailing "-- checked" style markers are comments as well. The closeCode line is
                // always active.
                sbColumns.Append($@"
    {(!string.IsNullOrEmpty(columnChecked) ? "" : "--")}, data.""{columnChecked}""{"      -- checked"}
    {(!string.IsNullOrEmpty(columnCheckedOrder) ? "" : "--")}, data.""{columnCheckedOrder}""{"      -- checkedOrder"}
    , {(!fromCache ? $"data.\"{ToSrv(closeCode)}\" as \"{closeCode}\"" : $"d.\"{closeCode}\"")}    -- cc
    {(!closeCodeExists ? "--" : "")}, {(!fromCache ? $"data.\"{ToSrv(closeCodeUnique)}\" as \"{closeCodeUnique}\"" : $"d.\"{closeCodeUnique}\"")}     -- ccu");
                // relKey and relUp are added only when set and different from both close codes,
                // which are already in the block.
                if (!string.IsNullOrEmpty(relKey) && !relKey.Equals(closeCode, StringComparison.OrdinalIgnoreCase) && !relKey.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase))
                    sbColumns.Append($"\n    , data.\"{ToSrv(relKey)}\" as \"{relKey}\"      -- relKey");
                if (!string.IsNullOrEmpty(relUp) && !relUp.Equals(closeCode, StringComparison.OrdinalIgnoreCase) && !relUp.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase))
                    sbColumns.Append($"\n    , data.\"{ToSrv(relUp)}\" as \"{relUp}\"      -- relUp");
                foreach (var column in tableSchema.Columns)
                {
                    string key = column.Key;
                    var value = column.Value;
                    // Columns also in tableSchemaNocache are skipped here and emitted once by the
                    // later loop, so that schema's type and default win.
                    if (tableSchemaNocache != null && tableSchemaNocache.Contains(key))
                        continue;

                    if (key.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) || key.Equals(columnChecked, StringComparison.OrdinalIgnoreCase) || key.Equals(columnCheckedOrder, StringComparison.OrdinalIgnoreCase) || key.Equals(closeCode, StringComparison.OrdinalIgnoreCase)
                        || key.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase) || key.Equals(relKey, StringComparison.OrdinalIgnoreCase) || key.Equals(relUp, StringComparison.OrdinalIgnoreCase))
                        continue;
                    sbColumns.Append("\n    , ");
                    sbColumns.Append(Utils.IsNullOrDBNull(value.DefaultValue) ? $"cast(d.values->>'{key}' as {value.ToPgAwareString(originDataSourceType)}) as \"{key}\"" : $"coalesce(cast(d.values->>'{key}' as {value.ToPgAwareString(originDataSourceType)}), {(value.DefaultValue as string != null ? StringHelper.ToDBAwareString((string)value.DefaultValue) : value.DefaultValue)}) as \"{key}\"");

                }

                // tableSchemaNocache columns follow all columns found only in tableSchema.
                if (tableSchemaNocache != null)
                {
                    foreach (var column in tableSchemaNocache.Columns)
                    {
                        string key = column.Key;
                        var value = column.Value;
                        if (key.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase) || key.Equals(columnChecked, StringComparison.OrdinalIgnoreCase) || key.Equals(columnCheckedOrder, StringComparison.OrdinalIgnoreCase) || key.Equals(closeCode, StringComparison.OrdinalIgnoreCase)
                            || key.Equals(closeCodeUnique, StringComparison.OrdinalIgnoreCase) || key.Equals(relKey, StringComparison.OrdinalIgnoreCase) || key.Equals(relUp, StringComparison.OrdinalIgnoreCase))
                            continue;
                        sbColumns.Append("\n    , ");
                        sbColumns.Append(
                            Utils.IsNullOrDBNull(value.DefaultValue) ?
                            $"cast(d.values->>'{key}' as {value.ToPgAwareString(originDataSourceType)}) as \"{key}\"" :
                            $"coalesce(cast(d.values->>'{key}' as {value.ToPgAwareString(originDataSourceType)}), {(value.DefaultValue as string != null ? StringHelper.ToDBAwareString((string)value.DefaultValue) : value.DefaultValue)}) as \"{key}\"");
                    }
                }
            }
            // Trims leading whitespace, then leading commas and spaces, so the list starts at a
            // column. Example: "\n    , data."Chk"" becomes "data."Chk"". The result is
            // re-indented with a newline to sit under the caller's SELECT.
            return $"\n      {sbColumns.ToString().TrimStart().TrimStart(new[] { ',', ' ' })}";
        }
    }
}
