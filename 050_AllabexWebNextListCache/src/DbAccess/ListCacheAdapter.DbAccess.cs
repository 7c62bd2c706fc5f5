/*
 * Maintains PostgreSQL cache link tables for a list. The first method registers the searched
 * column names in a global description table under an advisory lock. It then copies into the
 * new-links table the link rows that lack an up-to-date global counterpart, and returns their
 * distinct close codes. The second method copies global link rows that match a single record into
 * the new-links table, in forced or soft mode. Both open their own connection from the request
 * arguments and build SQL by interpolating table names taken from CacheTables. Only the column
 * registration runs inside an explicit transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading;
using Allabex.Core.Data;
using Allabex.Core.Data.Pg;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Services;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.Utilities;

namespace Allabex.WebNext.ListCache.DbAccess
{
    using CALBack = CementedAreaIntegrityLockBackDataAdapter;
    
	public partial class ListCacheAdapter
	{
		/// <summary>
		/// Поиск в кеше и индексация новых значений
		/// </summary>
        /// <param name="arguments">
        /// Аргументы запроса.
        /// </param>
        /// <param name="cacheTables"> 
        /// Описание кеша.
        /// </param>
        /// <param name="cacheInfo">Информация о кеше</param>
        /// <param name="dataAdjuster">
        /// Правила обработки значений колонок.
        /// </param>
        /// <param name="columns">
        /// список колонок (свойств объекта метаданных), по которым идет поиск.
        /// </param>
        /// <param name="cancellationToken">Токен для отмена</param>
        /// <returns>Возвращает коды записей, попавших в новые связи</returns>
        public async Task<List<int>> MakeCacheAndFindAsync(CommandArguments arguments, CacheTables cacheTables, CacheInfo cacheInfo, DocumentListAdjuster dataAdjuster, string[] columns, CancellationToken cancellationToken)
        {
            // A null array and an empty array both raise ArgumentNullException, before any
            // connection is opened.
            if (columns == null || columns.Length == 0)
            {
                throw new ArgumentNullException(nameof(columns), "Не определен состав колонок");
            }

            var dbAccess = GetDbAccess(arguments);

            var sb = new StringBuilder();

            var tableGlobalDesc = CacheTables.GetDescriptionTableName(cacheTables.GlobalCacheTableName);
            var tableGlobalLinks = cacheTables.GlobalLinksTableName;
            var tableLinksNew = cacheTables.LinksNewTableName;
            var tableLinks = cacheTables.LinksTableName;

            var columnClosed = dataAdjuster.CloseCode;
            var columnClosedUnique = dataAdjuster.CloseCodeUnique;

            // One connection is shared by the transaction and by the later statements, and it is
            // disposed when the method exits.
            await using var connection = await dbAccess
                                          .GetOpenConnectionAsync(arguments, cancellationToken)
                                          .ConfigureAwait(false);

            // The links table columns, except id, are quoted and lower-cased to form the column
            // list used when copying rows into the new-links table.
            var tableLinksDescSchema = await GetTableSchemaAsync(arguments, connection, null, tableLinks, cancellationToken).ConfigureAwait(false);
            var columnNames = tableLinksDescSchema.Columns.Keys.Where(col => !(col.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase)))
                                                               .Select(col => $"\"{col.ToLower()}\"")
                                                               .ToList();
            // Id is added to the schema so that the declaration used to create the new-links table
            // includes the column that the primary key refers to.
            if (!tableLinksDescSchema.Contains(COLUMN_ID))
            {
                tableLinksDescSchema.Columns.Add(COLUMN_ID, new ColumnSchema(new DataColumn(COLUMN_ID, typeof(int)), COLUMN_ID));
            }

            var existCodeUnique = !string.IsNullOrEmpty(columnClosedUnique);
            var useCodeUnique = existCodeUnique;

            // The unique code is used only when it is configured and also exists as a column in
            // the global links table. If it is configured but the column is missing, CloseCode is
            // used instead.
            if (useCodeUnique)
            {
                useCodeUnique = await ColumnExistsAsync(arguments, connection, null, tableGlobalLinks, columnClosedUnique, cancellationToken).ConfigureAwait(false);
            }
            
            // This is the column compared between the links table and the global links table in
            // the not-exists test below.
            var columnClosedAgent = useCodeUnique ? columnClosedUnique : columnClosed;

            await using var transaction = await dbAccess
                                          .BeginPoolTransactionAsync(arguments, connection, cancellationToken)
                                          .ConfigureAwait(false);

            string columnIds;

            try
            {
                // The temporary description table name combines the schema of the global cache
                // table with a hexadecimal value from Utils.GetULink31.
                Allabex.DbClient.DbUtilities.ExtractSchemaName(cacheTables.GlobalCacheTableName, out _, out string schemaName);
                var tableDscTemp = new TableSchema
                                   {
                                       TableName = $"tmp_{schemaName}_{Utils.GetULink31():x}"
                                   };

                // Null or empty names are skipped, and each remaining name is stored with its case
                // fixed by ColumnNameFixer.
                foreach (var columnName in columns)
                {
                    if (!string.IsNullOrEmpty(columnName))
                    {
                        tableDscTemp[columnName] = new ColumnSchema(ColumnNameFixer.FixColumnNameCase(columnName));
                    }
                }

                // The rows to bulk-write are the requested column names, with the id column left
                // out.
                DataTable tableDsc = tableDscTemp.ToDataTable(cs => !cs.ColumnName.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase));

                // The temporary table is created inside the transaction, and the returned name is
                // the target of the bulk write.
                var tableDscTempName = await CreateDescTableAsync(arguments, connection, transaction, tableDscTemp.TableName, true, true, cancellationToken).ConfigureAwait(false);

                await dbAccess.WriteToServerAsync(arguments, connection, transaction, tableDsc, (string)tableDscTempName, cancellationToken).ConfigureAwait(false);

                var tableDscName = tableDscTempName;

                // The advisory lock key pair is derived from cacheInfo for the DscToGlobal mode.
                var (lockId1, lockId2) = GetLock(LockMode.DscToGlobal, cacheInfo, 0);

                // pg_advisory_xact_lock holds the lock until commit or rollback, which serializes
                // concurrent additions to the global description table. The insert adds only names
                // that are not already present, and the last select returns the column ids built
                // by GetColumnsIds.
                sb.AppendLine($@"
select pg_advisory_xact_lock({lockId1}, {lockId2});

insert into {tableGlobalDesc} ({nameof(ColumnSchema.ColumnName)})
  select {nameof(ColumnSchema.ColumnName)}
    from {tableDscName} dsc
    where not exists (select * from {tableGlobalDesc} g_dsc where dsc.{nameof(ColumnSchema.ColumnName)}=g_dsc.{nameof(ColumnSchema.ColumnName)});

select {GetColumnsIds(dataAdjuster, tableGlobalDesc, tableDscName)};
");

                var ds = await dbAccess
                            .ExecuteDataSetAsync(arguments, connection, transaction, CommandType.Text, sb.ToString(), 2, cancellationToken)
                            .ConfigureAwait(false);
          
                // The first result set comes from the lock select, so the ids are read as text
                // from the first cell of the second result set.
                columnIds = ds.Tables[1].Rows[0][0].ToString();

                await dbAccess.CommitTransactionAsync(arguments, transaction, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Rollback undoes the inserted names and releases the advisory lock, and the
                // exception is then rethrown.
                await dbAccess.RollbackTransactionAsync(arguments, transaction, cancellationToken).ConfigureAwait(false);
                throw;
            }

            // The column ids go to the server as a text parameter and are not interpolated into
            // the SQL.
            var dbParameterColumnIds = dbAccess.CreateParameter("columns", ParameterDirection.Input, columnIds, DbSpecificType.Text);

            // nullif turns an empty string into NULL before the jsonb cast. `columns @> NULL` is
            // then never true, so the not-exists test passes and every links row is copied.
            var paramNameColumnIds = "nullif(" + dbAccess.GetParameterPlaceholder(dbParameterColumnIds.ParameterName) + ", '')::jsonb";

            sb.Clear();
            // A links row is skipped only if a global link has the same agent code, a stamp at
            // least as large, and columns containing the requested ids. For example, a global
            // stamp of 5 against a link stamp of 7 copies the row, while 7 against 5 skips it.
            // When the unique code is not used, the "--" prefix turns its index statement into a
            // SQL comment.
            sb.AppendLine($@"
create unlogged table if not exists {tableLinksNew}
    ({string.Join(", ", tableLinksDescSchema.GetColumnsDeclarationPg(cacheTables.OriginDataSourceType, false, false).Values.ToArray())});

insert into {tableLinksNew} ({(string.Join(", ", columnNames))})
  select {(string.Join(", ", columnNames.Select(c => $"links.{c}")))}
  from {tableLinks} links
  where not exists (
    select * from {tableGlobalLinks} g_links
      where g_links.""{columnClosedAgent}"" = links.""{columnClosedAgent}""
            and g_links.{COLUMN_STAMP} >= links.{COLUMN_STAMP}
            and g_links.columns @> {paramNameColumnIds}
  );

alter table {tableLinksNew} add primary key ({COLUMN_ID});
create index on {tableLinksNew} (""{columnClosed}"");
{(useCodeUnique ? "" : "--")}create index on {tableLinksNew} (""{columnClosedUnique}"");
");

            // This runs with no transaction, after the description changes have been committed.
            await dbAccess
                .ExecuteNonQueryAsync(arguments, connection, null, CommandType.Text, sb.ToString(), cancellationToken, dbParameterColumnIds)
                .ConfigureAwait(false);

            // Each close code present in the new-links table is returned once.
            var dataSetIds =
                await dbAccess
                    .ExecuteDataSetAsync(arguments, connection, null, CommandType.Text, $@"select distinct ""{columnClosed}"" from {tableLinksNew}", 1, cancellationToken)
                    .ConfigureAwait(false);

            // DBNull codes are dropped, and Convert.ToInt32 throws for values outside the int
            // range.
            return dataSetIds.Tables[0]
                                   .Rows
                                   .Cast<DataRow>()
                                   .Where(row => !Utils.IsDBNull(row[0]))
                                   .Select(row => Convert.ToInt32(row[0]))
                                   .ToList();
        }

  
        /// <summary>
            /// Поиск соответствующей записи в кеше и ее индексация
            /// </summary>
            /// <param name="arguments">Аргументы запроса</param>
            /// <param name="cacheTables">Кеш таблицы</param>
            /// <param name="columnChecked">Ключевое поле</param>
            /// <param name="columnCheckedOrder">Ключевое поле сортировки</param>
            /// <param name="recordId">Id проверяемой записи</param>
            /// <param name="mode">Режим</param>
            /// <param name="withFilter">Применять фильтр источника</param>
            /// <param name="cancellationToken">Токен для отмена операции</param>
            public async Task CheckGlobalLinksNewAsync(CommandArguments arguments, CacheTables cacheTables,
                string columnChecked, string columnCheckedOrder, long recordId, CheckingMode mode, bool withFilter, CancellationToken cancellationToken)
            {
                // The method opens its own connection, separate from the one used by
                // MakeCacheAndFindAsync.
                var dbAccess = GetDbAccess(arguments);

                await using var connection = await dbAccess
                                              .GetOpenConnectionAsync(arguments, cancellationToken)
                                              .ConfigureAwait(false);

                var sb = new StringBuilder();

                switch (mode)
                {
                    // Forced mode copies at most one global links row, joined to record recordId
                    // on columnChecked through CALBack. The origin filter is appended in
                    // parentheses when withFilter is set.
                    case CheckingMode.Forced:
                        sb.AppendLine($@"
    insert into {cacheTables.LinksNewTableName}
        select {cacheTables.GlobalLinksTableName}.*
        from {cacheTables.LinksTableName}, {cacheTables.GlobalLinksTableName}
        where {CALBack.Globals.InnerJoin(CALBack.Globals.CreateTables(cacheTables.LinksTableName, cacheTables.GlobalLinksTableName, columnChecked, null))}
          and {cacheTables.LinksTableName}.{COLUMN_ID} = {recordId}{(withFilter ? $" and ({cacheTables.OriginFilter})" : "")}
        limit 1");
                        break;
    
                    // Soft mode selects the global id as gid followed by all global columns. The
                    // actuals subquery gives the maximum stamp for each checked value among the
                    // global rows joined to the record, and that join also uses the order column.
                    // In the ON clause, AND binds before OR, so the last branch means the same
                    // checked value with a different stamp. Rows that have a null id, or that are
                    // not joined to the record, match every actuals row.
                    case CheckingMode.Soft:
                        sb.AppendLine($@"insert into {cacheTables.LinksNewTableName}
      select {cacheTables.GlobalLinksTableName}.id gid, {cacheTables.GlobalLinksTableName}.* 
        from {cacheTables.GlobalLinksTableName}
          inner join (
            select {cacheTables.GlobalLinksTableName}.{columnChecked} gc, max({cacheTables.GlobalLinksTableName}.{COLUMN_STAMP}) gs
              from {cacheTables.LinksTableName}, {cacheTables.GlobalLinksTableName}
              where {CALBack.Globals.InnerJoin(CALBack.Globals.CreateTables(cacheTables.LinksTableName, cacheTables.GlobalLinksTableName, columnChecked, columnCheckedOrder))}
                and {cacheTables.LinksTableName}.{COLUMN_ID} = {recordId}{(withFilter ? $" and ({cacheTables.OriginFilter})" : "")}
              group by gc
          ) actuals on 
            {cacheTables.GlobalLinksTableName}.id is null
            or {cacheTables.GlobalLinksTableName}.id not in (
              select id from {cacheTables.GlobalLinksTableName}, {cacheTables.LinksTableName}
                where {CALBack.Globals.InnerJoin(CALBack.Globals.CreateTables(cacheTables.LinksTableName, cacheTables.GlobalLinksTableName, columnChecked, null))}
                  and {cacheTables.LinksTableName}.{COLUMN_ID} = {recordId}{(withFilter ? $" and ({cacheTables.OriginFilter})" : "")}
            )
            or {cacheTables.GlobalLinksTableName}.{columnChecked} = actuals.gc and {cacheTables.GlobalLinksTableName}.{COLUMN_STAMP} <> actuals.gs");
                        break;
                    // Any other mode throws before any SQL is sent.
                    default:
                        throw new NotSupportedException("Данный режим проверки не поддерживается");
                }

                // recordId and the origin filter are part of the SQL text, and the statement runs
                // without a transaction.
                await dbAccess.ExecuteNonQueryAsync(arguments, connection, null, CommandType.Text, sb.ToString(), cancellationToken).ConfigureAwait(false);
            }

    }
}
