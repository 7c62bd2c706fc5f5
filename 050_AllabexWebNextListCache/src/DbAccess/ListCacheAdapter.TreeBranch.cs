/*
 * Builds and runs a single PostgreSQL query that returns the direct children of one tree node from
 * a cached client data table. Each returned row carries a flag saying whether it has children of
 * its own. With filtering on, a recursive query first fills an unlogged table with the keys of
 * matching rows and all their ancestors. That table then limits both the returned rows and the
 * child check. When GetDataColumns reports checkByCote, rows are also joined to a union of cache
 * tables on a code column. The query text is sent as one command, and the first result is read
 * into a SchemableRelationalOutcome.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.Performance;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.Utilities;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;

namespace Allabex.WebNext.ListCache.DbAccess
{
    /// <summary>
    /// Адаптер получения данных
    /// </summary>
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        /// <summary>
        /// Получение вложенных записей 
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetBranchAsync(CommandArguments arguments
            , TableSchema tableSchema
            , TableSchema tableSchemaNocache
            , string[] columns
            , string columnChecked
            , string columnCheckerOrder
            , string columnRelKey
            , string columnRelUp
            , bool withFilter
            , CacheTables cacheTables
            , DocumentListAdjuster dataAdjuster
            , int? parentLink
            , int[] exLinks
            , CancellationToken cancellationToken)
        {
            #region Debug performance
            // Disposed when the method returns, so the counter spans the connection, query and
            // reading.
            using var debugPerformanceCounter = new DebugPerformanceCounter(false, true, "#######  ListCacheAdapter.GetBranchAsync");
            #endregion

            var dbAccess = GetDbAccess(arguments);
            // This one open connection is used for the schema lookup, the table-exists check, the
            // cache union and the final reader, and it is disposed asynchronously on return.
            await using var connection = await dbAccess.GetOpenConnectionAsync(arguments
                , cancellationToken).ConfigureAwait(false);

            #region базовые сведения
            var tableNameRecords = cacheTables.RecordsNewTableName;
            var tableNameNocache = cacheTables.NocacheTableName;
            var dataTableName = cacheTables.ClientDataTableName;
            var dataFilterCounterTableName = cacheTables.ClientDataFilterCounterTableName;
            var filteredTreeTableName = cacheTables.FilteredTreeTableName;
            // The schema is loaded from the records table only when the caller passed none. Later
            // code indexes it by columnRelKey, so that column must be present.
            tableSchema ??= await GetTableSchemaAsync(arguments
                                   , connection
                                   , null
                                   , tableNameRecords
                                   , cancellationToken)
                                   .ConfigureAwait(false);

            // These two codes are passed to GetDataColumns, which also sets checkByCote; that flag
            // picks one of the two query shapes below.
            var columnCodeRec = dataAdjuster.CloseCode;
            var columnCodeUni = dataAdjuster.CloseCodeUnique;

            #region основная схема данных
            var dataColumns = GetDataColumns(tableSchema
                , tableSchemaNocache
                , cacheTables.OriginDataSourceType
                , columnCodeRec
                , columnCodeUni
                , columnChecked
                , columnCheckerOrder
                , columns
                , true
                , out var checkByCote
                , columnRelKey
                , columnRelUp);
            #endregion

            #endregion

            // The filter DDL, when needed, and the select are built into this buffer and run as
            // one command.
            var queryTxt = new StringBuilder();

            // Escaped names go inside double quotes; the Srv variants are the column names passed
            // through ToSrv, as the data table holds them.
            var relKeyName = EscapeQuotedName(columnRelKey);
            var relKeySrvName = EscapeQuotedName(ToSrv(columnRelKey));
            var relUpName = EscapeQuotedName(columnRelUp);
            var relUpSrvName = EscapeQuotedName(ToSrv(columnRelUp));

            #region фильтр по дереву
            // The filter table is built only when it does not exist yet. An existing table is
            // reused with its current contents.
            if (withFilter && !await dbAccess.TableExistsAsync(arguments, connection, filteredTreeTableName, cancellationToken).ConfigureAwait(false))
            {
                // The bare table part names the unique constraint, and the on conflict clause
                // below refers to it by that name.
                DbUtilities.ExtractSchemaName(filteredTreeTableName,out _, out var tabName);
                // получение всех записей по выбранном узлу дерева через рекурсию 
                queryTxt.Append(@$"
create unlogged table if not exists {filteredTreeTableName} (
    ""{relKeyName}"" {tableSchema[columnRelKey].ToPgAwareString(cacheTables.OriginDataSourceType)},
    constraint unique_{tabName} unique(""{relKeyName}"")
);

with recursive
q as
(
    select
          data.""{relKeySrvName}"" as ""{relKeyName}""
        , data.""{relUpSrvName}"" as ""{relUpName}""
        , 0 as levels
    from {dataTableName} data
    where data.{ToSrv("filter")} = (select {ToSrv("value")} from {dataFilterCounterTableName})

    union all

    select
          data.""{relKeySrvName}"" as ""{relKeyName}""
        , data.""{relUpSrvName}"" as ""{relUpName}""
        , q.levels + 1 as levels
    from {dataTableName} data 
    join q on q.""{relUpName}"" = data.""{relKeySrvName}""
)
insert into {filteredTreeTableName} (""{relKeyName}"") 
    select ""{relKeyName}""
    from q
    where levels < 100
on conflict on constraint unique_{tabName} do nothing;
");
            }
            #endregion

            #region выборка потомков
            // Stays null unless the cache union is used and exLinks has elements; it is passed to
            // the reader either way.
            DbParameter exLinksParam = null;
            if (checkByCote)
            {
                // The unique code is used for matching only when the nocache table name and schema
                // are both given and that schema contains the column. Otherwise the record code is
                // used.
                var useNocacheCheck = tableNameNocache != null
                                      && tableSchemaNocache != null
                                      && !string.IsNullOrEmpty(columnCodeUni)
                                      && (tableSchemaNocache?.Contains(columnCodeUni) ?? false);
                var checkerOrderColumnName = useNocacheCheck
                    ? columnCodeUni
                    : columnCodeRec;

                // The join column takes the unique code whenever it is set, whether or not the
                // nocache check applies.
                var columnCheckerOrderName = !string.IsNullOrEmpty(columnCodeUni)
                    ? columnCodeUni
                    : columnCodeRec;

                // An empty array is treated like null, so no parameter is created.
                exLinksParam = exLinks != null && exLinks.Length > 0
                    ? GetDbAccess(arguments).CreateParameter(nameof(exLinks), exLinks)
                    : null;

                // The returned SQL text becomes the derived table d. It must expose a column named
                // like checkerOrderName, because the join below matches on it.
                var tableCheck = await GetCacheTablesUnionAsync(arguments
                    , connection
                    , null
                    , cacheTables
                    , tableSchemaNocache
                    , columnCodeRec
                    , columnCodeUni
                    , checkerOrderColumnName
                    , exLinksParam
                    , cancellationToken).ConfigureAwait(false);

                var checkerOrderName = EscapeQuotedName(columnCheckerOrderName);
                var checkerOrderSrvName = EscapeQuotedName(ToSrv(columnCheckerOrderName));

                // Children of the node are joined to d on the code column. The has-child subquery
                // yields 1 or null. When columnChecked is empty, the "--" turns its select line
                // into an SQL comment, so no empty quoted name is emitted. parentLink is written
                // as a literal: 5 gives "= 5", and null selects top-level rows.
                queryTxt.Append(@$"
select {dataColumns}
    , (select 1
       where exists (
                select *
                from {dataTableName} d1
                where d1.""{relUpSrvName}"" = data.""{relKeySrvName}""
                      {(withFilter ?  $@"and exists (select * from {filteredTreeTableName} t where t.""{relKeyName}"" = d1.""{relKeySrvName}"")" : "")}
            )
      ) as {COLUMN_HAS_CHILD}
    
from ({tableCheck}
     ) d
     join (
        select
              data.{COLUMN_ID}
            , data.""{relKeySrvName}""
            , data.""{relUpSrvName}""
            , data.""{checkerOrderSrvName}"" as ""{checkerOrderName}""
            {(string.IsNullOrEmpty(columnChecked) ? "--" : null)}, data.""{EscapeQuotedName(columnChecked)}""
        from {dataTableName} data
        where data.""{relUpSrvName}"" {(!parentLink.HasValue ? "is null" : $"= {parentLink}")}
              {(withFilter ?  $@"and exists (select * from {filteredTreeTableName} t where t.""{relKeyName}"" = data.""{relKeySrvName}"")" : "")}
     ) data on d.""{checkerOrderName}""=data.""{checkerOrderName}""

order by data.{COLUMN_ID};
");
            }
            else
            {
                // Without the cache union, children are read straight from the data table, and no
                // parameters are needed.
                queryTxt.Append(@$"
select {dataColumns}
    , (select 1
       where exists (
                select *
                from {dataTableName} d1
                where d1.""{relUpSrvName}"" = data.""{relKeySrvName}""
                      {(withFilter ?  $@"and exists (select * from {filteredTreeTableName} t where t.""{relKeyName}"" = d1.""{relKeySrvName}"")" : "")}
            )
      ) as {COLUMN_HAS_CHILD}
from {dataTableName} data
where data.""{relUpSrvName}"" {(!parentLink.HasValue ? "is null" : $"= {parentLink}")}
      {(withFilter ?  $@"and exists (select * from {filteredTreeTableName} t where t.""{relKeyName}"" = data.""{relKeySrvName}"")" : "")}
order by data.{COLUMN_ID}");
            }
            #endregion
            // Filled from the reader below and returned to the caller.
            var r = new SchemableRelationalOutcome();

            // The reader is disposed before the method returns, while the connection is still
            // open.
            await using (var reader = await dbAccess
                .ExecuteDataReaderAsync(arguments
                    , connection
                    , System.Data.CommandType.Text
                    , queryTxt.ToString()
                    , 1
                    , cancellationToken
                    , parameters: exLinksParam)
                             .ConfigureAwait(false))
            {
                // Reads the result of the select; the create and insert statements produce no
                // rows.
                await r.ReadAsync(reader, cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            return r;
        }

        /// <summary>
        /// Экранирование имени для использования внутри двойных кавычек
        /// </summary>
        private static string EscapeQuotedName(string name)
        {
            // Doubles each double quote so the name can sit inside "...": for example, a"b becomes
            // a""b. A null name stays null.
            return name?.Replace("\"", "\"\"");
        }
    }
}
