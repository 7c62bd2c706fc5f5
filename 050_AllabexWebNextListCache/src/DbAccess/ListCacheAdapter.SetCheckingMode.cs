/*
 * Sets or clears the checked flag of a session's cached rows in bulk. Each checking mode builds
 * one SQL statement or PL/pgSQL block as text and sends it in a single call. The cacheTables
 * argument names both tables used: the client data table whose rows change, and the filter counter
 * table. When withFilter is set, the value in the filter counter table limits every read and write
 * to rows with that filter. The flag and order column names go in as quoted identifiers, while
 * recordId and the table names are written into the text directly.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.Utilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.ListCache.DbAccess
{
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        /// <summary>
        /// Builds and runs one SQL batch that sets the checked flag on cached rows for the given
        /// mode, optionally limited to rows whose filter value equals the one stored in the filter
        /// counter table. When columnCheckedOrder is given, newly checked rows get increasing order
        /// numbers after the current maximum, so the order in which rows were ticked is kept.
        /// </summary>
        private async Task SetCheckingModeExpression(
            CommandArguments arguments,
            CacheTables cacheTables,
            string columnChecked,
            string columnCheckedOrder,
            long recordId,
            CheckingMode mode,
            bool withFilter,
            CancellationToken cancellationToken)
        {
            var mainTable = cacheTables.ClientDataTableName;
            // The filter counter table is read as a scalar subquery, so it must hold at most one
            // row or PostgreSQL raises an error. With no row the subquery yields null, the filter
            // comparison is null, and no row matches.
            var filterTable = cacheTables.ClientDataFilterCounterTableName;
            var sql = new StringBuilder();
            // Doubling embedded double quotes keeps the column names valid inside the quoted
            // identifiers below.
            columnChecked = columnChecked?.Replace("\"", "\"\"");
            columnCheckedOrder = columnCheckedOrder?.Replace("\"", "\"\"");
            switch (mode)
            {
                // All clears the flag. The coalesce turns null into 1, so rows with null and rows
                // with any non-zero value are set to 0, and their order number is reset to 0 with
                // them.
                case CheckingMode.All:
                    // Declared in the first section, checkedOrder is in scope for the whole
                    // switch, so every later section reuses it and first resets it to null.
                    var checkedOrder = default(string);
                    if (!string.IsNullOrEmpty(columnCheckedOrder))
                    {
                        // The leading comma joins this assignment to the flag assignment in the
                        // same set list.
                        checkedOrder = $@",
    ""{columnCheckedOrder}"" = 0";
                    }
                    sql.Append($@"
update {mainTable}
set ""{columnChecked}"" = 0{checkedOrder}
where coalesce(""{columnChecked}"", 1) <> 0
      {(withFilter ? $"and {ToSrv("filter")} = (select {ToSrv("value")} from {filterTable})" : "")}; 
");
                    break;
                // Page checks every row whose flag is not yet 1, null included, within the filter
                // when withFilter is set.
                case CheckingMode.Page:
                    checkedOrder = null;
                    if (!string.IsNullOrEmpty(columnCheckedOrder))
                    {
                        // Newly checked rows are numbered by id, starting one above the largest
                        // existing order value. Example: with a maximum of 5 and ids 3, 7 and 9
                        // unchecked, they get 6, 7 and 8.
                        checkedOrder = $@",
    ""{columnCheckedOrder}"" = (select rn.rn
                                from (select rn.{COLUMN_ID},
                                             row_number() over(order by rn.{COLUMN_ID}) as rn
	                                  from {mainTable} rn
                                      where coalesce(""{columnChecked}"", 0) <> 1
                                            {(withFilter ? $"and {ToSrv("filter")} = (select {ToSrv("value")} from {filterTable})" : "")}
                                      ) rn
                                 where rn.{COLUMN_ID} = {mainTable}.{COLUMN_ID}
                                ) + coalesce((select max(tmax.""{columnCheckedOrder}"") from {mainTable} tmax), 0)";
                    }
                    // Both the row_number subquery and the max subquery see the table as it was
                    // when the update began. The numbering therefore starts from the old maximum
                    // and covers the old set of unchecked rows. Without withFilter, only the flag
                    // test remains in the where clause.
                    sql.Append($@"
update {mainTable}
set ""{columnChecked}"" = 1{checkedOrder}
where coalesce(""{columnChecked}"", 0) <> 1
      {(withFilter ? $"and {ToSrv("filter")} = (select {ToSrv("value")} from {filterTable})" : "")}; 
");
                    break;
                // PageInverse flips 0 and 1 with PostgreSQL's integer XOR operator #: 0 # 1 is 1
                // and 1 # 1 is 0. Null and any other value fail the in test and are written back
                // unchanged.
                case CheckingMode.PageInverse:
                    checkedOrder = null;
                    if (!string.IsNullOrEmpty(columnCheckedOrder))
                    {
                        // Only rows that were 0 before the update get a new order number. All
                        // other rows get 0, and this includes rows going from 1 to 0 and rows
                        // whose flag is null or another value.
                        checkedOrder = $@",
    ""{columnCheckedOrder}"" = case when ""{columnChecked}"" = 0 then (select rn.rn
                                from (select rn.{COLUMN_ID},
                                             row_number() over(order by rn.{COLUMN_ID}) as rn
	                                  from {mainTable} rn
                                      where coalesce(""{columnChecked}"", 0) <> 1
                                            {(withFilter ? $"and {ToSrv("filter")} = (select {ToSrv("value")} from {filterTable})" : "")}
                                      ) rn
                                 where rn.{COLUMN_ID} = {mainTable}.{COLUMN_ID}
                                ) + coalesce((select max(tmax.""{columnCheckedOrder}"") from {mainTable} tmax), 0)
                                else 0 end";
                    }
                    // The case in the order expression reads the flag as it was before this
                    // update, as every right-hand side of a set list does, and that lets it pick
                    // the rows going from 0 to 1. Without withFilter there is no where clause, and
                    // every row of the table is rewritten.
                    sql.Append($@"
update {mainTable}
set ""{columnChecked}"" = case when ""{columnChecked}"" in (0, 1) then ""{columnChecked}"" # 1 else ""{columnChecked}"" end{checkedOrder}
{(withFilter ? $"where {ToSrv("filter")} = (select {ToSrv("value")} from {filterTable})" : "")}; 
");
                    break;
                // Both modes check the unchecked rows on one side of recordId in id order.
                // PageAbove takes ids up to recordId and PageBelow takes ids from recordId upward.
                // Example: recordId 7 in PageAbove checks the unchecked rows with ids up to and
                // including 7.
                case CheckingMode.PageAbove:
                case CheckingMode.PageBelow:
                    // The sign is combined with "=" below, so the row with recordId itself is
                    // included: <= for above and >= for below.
                    var sign = mode == CheckingMode.PageAbove ? "<" : ">";
                    checkedOrder = null;
                    if (!string.IsNullOrEmpty(columnCheckedOrder))
                    {
                        // The numbering subquery repeats the id bound and the filter of the
                        // update, so it numbers the same rows the update touches.
                        checkedOrder = $@",
    ""{columnCheckedOrder}"" = (select rn.rn
                                from (select rn.{COLUMN_ID},
                                             row_number() over(order by rn.{COLUMN_ID}) as rn
	                                  from {mainTable} rn
                                      where coalesce(""{columnChecked}"", 0) <> 1
                                            and {COLUMN_ID} {sign}= {recordId}
                                            {(withFilter ? $"and {ToSrv("filter")} = (select {ToSrv("value")} from {filterTable})" : "")}
                                      ) rn
                                 where rn.{COLUMN_ID} = {mainTable}.{COLUMN_ID}
                                ) + coalesce((select max(tmax.""{columnCheckedOrder}"") from {mainTable} tmax), 0)";
                    }
                    sql.Append($@"
update {mainTable}
set ""{columnChecked}"" = 1{checkedOrder}
where coalesce(""{columnChecked}"", 0) <> 1
      and {COLUMN_ID} {sign}= {recordId}
      {(withFilter ? $"and {ToSrv("filter")} = (select {ToSrv("value")} from {filterTable})" : "")}; 
");
                    break;
                // PageBetween checks the unchecked rows between the nearest checked rows around
                // recordId. It runs as a DO block so that the bounds can be kept in variables.
                case CheckingMode.PageBetween:
                    checkedOrder = null;
                    if (!string.IsNullOrEmpty(columnCheckedOrder))
                    {
                        // This order expression is placed inside the DO block, so it can use the
                        // same _topId, _bottomId, _currentId and _filter variables as the update.
                        checkedOrder = $@",
    ""{columnCheckedOrder}"" = (select rn.rn
                                from (select rn.{COLUMN_ID},
                                             row_number() over(order by rn.{COLUMN_ID}) as rn
	                                  from {mainTable} rn
                                      where coalesce(""{columnChecked}"", 0) <> 1
                                            and {COLUMN_ID} between coalesce(_topId, _currentId) and coalesce(_bottomId, _currentId)
                                            {(withFilter ? $"and {ToSrv("filter")} = _filter" : "")}
                                      ) rn
                                 where rn.{COLUMN_ID} = {mainTable}.{COLUMN_ID}
                                ) + coalesce((select max(tmax.""{columnCheckedOrder}"") from {mainTable} tmax), 0)";
                    }
                    // Without withFilter, the leading -- comments out the _filter assignment,
                    // which leaves _filter null and unused. Example: checked ids 2 and 10 with
                    // recordId 6 give the range 2 to 10, so unchecked rows 3 to 9 are checked.
                    // With no checked id above 6, _currentId is 6 only if row 6 is checked, and
                    // then the range is 2 to 6. Otherwise the upper bound is null and nothing is
                    // updated.
                    sql.Append($@"
do $$
declare
    _topId int;
    _bottomId int;
    _currentId int;
    _filter int;
begin
    {(withFilter ? "" : "--")}_filter := {ToSrv("value")} from {filterTable};

    _topId := max({COLUMN_ID}) from {mainTable}
        where {COLUMN_ID} < {recordId} and ""{columnChecked}"" = 1 {(withFilter ? $"and {ToSrv("filter")} = _filter" : "")}; 

    _bottomId := min({COLUMN_ID}) from {mainTable}
        where {COLUMN_ID} > {recordId} and ""{columnChecked}"" = 1 {(withFilter ? $"and {ToSrv("filter")} = _filter" : "")}; 

    if _topId is null or _bottomId is null
    then
        _currentId := {COLUMN_ID} from {mainTable}
            where {COLUMN_ID} = {recordId} and ""{columnChecked}"" = 1 {(withFilter ? $"and {ToSrv("filter")} = _filter" : "")};
    end if;

    update {mainTable}
    set ""{columnChecked}"" = 1{checkedOrder}
    where coalesce(""{columnChecked}"", 0) <> 1
          and {COLUMN_ID} between coalesce(_topId, _currentId) and coalesce(_bottomId, _currentId)
          {(withFilter ? $"and {ToSrv("filter")} = _filter" : "")};
end $$;
");
                    break;
            }
            // An unmatched mode leaves the builder empty, and then nothing is sent to the
            // database.
            if (sql.Length > 0)
            {
                // The whole batch, whether a single statement or the DO block, goes to the
                // database as one text command through the db access obtained for these arguments.
                await GetDbAccess(arguments)
                    .ExecuteNonQueryAsync(arguments, commandType: CommandType.Text,
                        commandText: sql.ToString(), cancellationToken: cancellationToken)
                    .ConfigureAwait(false);
            }
        }
    }
}
