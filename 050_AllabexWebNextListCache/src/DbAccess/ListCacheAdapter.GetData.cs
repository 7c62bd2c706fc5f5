using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.Logging;
using Allabex.Core.Performance;
using Allabex.Core.Security;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;

namespace Allabex.WebNext.ListCache.DbAccess
{
    /// <summary>
    /// Адаптер ListCache для синхронного доступа к БД
    /// </summary>
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        /// <summary>
        /// Возвращает записи снимка указанной таблицы согласно заданным условиям
        /// </summary>
        /// <param name="arguments">Параметры команды</param>
        /// <param name="tableSchema">Схема этой таблицы</param>
        /// <param name="tableSchemaNocache">Таблица для записей, требующих обновления, включая новые</param>
        /// <param name="columns">Список возвращаемых колонок. Значения Null или Пустой массив требует возврата только колонок - идентификатор записи и код</param>
        /// <param name="columnChecked">Колонка маркировки. Если указана вместе с "checkedValue", то возвращаются только записи, у которых колонка равна указанному значению</param>
        /// <param name="columnCheckedOrder">Колонка упорядочивания по маркировке</param>
        /// <param name="withFilter">Признак отбора записей по текущему фильтру</param>
        /// <param name="checkedValue">Значение маркировки если нужно</param>
        /// <param name="srcLinksTableName">Имя таблицы условий. Обязательный параметр</param>
        /// <param name="cacheTables">Объект информации о сформированных таблицах - таким получается из адаптера ListCache после его сохранения(? в зависимости от опций)</param>
        /// <param name="dataAdjuster">Адаптер данных<br/>
        /// Только колонки кода и типа открываемого узла типозависимой корневой папки имеют особые функции, остальные просто возвращаются как есть (считываются адаптером типов данных адаптера). В зависимости от типа данных могут требоваться нетривиальнеы действия по корректному считыванию. Передавайте адаптер типов данных чтобы корректно считывались даты и т.п.</param>
        /// <param name="offset">Порядковый номер строки результата запроса с которого должена начаться порция. Абсолютный, значения должны быть больше нуля. Используется для обычной постраничной подгрузки. Должен быть больше нуля (1, чтобы начать с начала).</param>
        /// <param name="limit">Количество возвращаемых записей</param>
        /// <param name="exLinks">Массив id-узлов - точек входа в типы. Шаг, используемый для диапазонов, используется при итерации по массиву B при внутреннем цикле по данным выборки для сокращения блоков выполнения. Пустой массив или NULL эквивалентны команде INNER JOIN source_links ON data.L = source_links.l . Если не пустой массив используется схема INNER JOIN exLinks L_EX ON data.L=L_EX.L INNER JOIN source_links ON source_links.L = L_EX.L<br/>
        /// Шаг, используемый для диапазонов, используется при итерации по массиву B при внутреннем цикле по данным выборки для сокращения блоков выполнения</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Строки выборки</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            CommandArguments arguments,
            TableSchema tableSchema,
            TableSchema tableSchemaNocache,
            string[] columns,
            string columnChecked,
            string columnCheckedOrder,
            bool withFilter,
            int? checkedValue,
            string srcLinksTableName,
            CacheTables cacheTables,
            DocumentListAdjuster dataAdjuster,
            long offset,
            int limit,
            int[] exLinks = null,
            CancellationToken cancellationToken = default)
        {
            // A mark value is only meaningful together with its column. Without the column the
            // filter would compare an empty column name, so the request is rejected before any
            // connection is opened.
            if (checkedValue.HasValue && string.IsNullOrEmpty(columnChecked))
            {
                throw new System.ArgumentNullException("columnChecked", @"Не задана колонка маркировки");
            }

            // The counter spans the whole call, from opening the connection to reading the rows.
            using (var pc = new DebugPerformanceCounter(false, true, "#######  ListCacheAdapter. GetDataAsync"))
            {
                var connection = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken)
                                                             .ConfigureAwait(continueOnCapturedContext: false);
                try
                {
                    var recordsNewTableName = cacheTables.RecordsNewTableName;
                    var nocacheTableName = cacheTables.NocacheTableName;
                    var clientDataTableName = cacheTables.ClientDataTableName;
                    var clientDataFilterCounterTableName = cacheTables.ClientDataFilterCounterTableName;

                    // The schema is read from the new-records table only when the caller passed
                    // none. It is read on the same open connection, outside any transaction.
                    tableSchema = tableSchema ?? await GetTableSchemaAsync(arguments, connection, tr: null,
                                                                           recordsNewTableName, cancellationToken)
                                                     .ConfigureAwait(continueOnCapturedContext: false);

                    // The code column links snapshot rows with the condition table and the cache
                    // union. Its unique variant, when present, takes precedence as the join key.
                    var closeCode = dataAdjuster.CloseCode;
                    var closeCodeUnique = dataAdjuster.CloseCodeUnique;

                    var dataColumns = GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType,
                        closeCode, closeCodeUnique, columnChecked, columnCheckedOrder,
                        columns, /*levelTableSet*/true, out var isCacheMixMode);

                    var result = new StringBuilder();
                    var dataConditions = new StringBuilder();

                    // The filter condition picks the rows whose filter column equals the single
                    // value held in the filter counter table. That table is therefore expected to
                    // hold exactly one row.
                    if (withFilter)
                    {
                        dataConditions.Append(@$"
            data.{ToSrv("filter")} = (select {ToSrv("value")} from {clientDataFilterCounterTableName})");
                    }

                    // An offset of 0 or 1 means "from the beginning", so no id condition is added.
                    // From 2 on, the offset is compared directly with the row id. For example,
                    // offset 51 with limit 50 yields rows with id 51 and above. This assumes the
                    // snapshot ids are consecutive and start at 1.
                    if (offset >= 2)
                    {
                        // Conditions are joined with " and" only after the first one, so any
                        // subset of the four conditions gives a valid expression. An empty set
                        // leaves the builder empty, which later decides whether a where clause is
                        // emitted.
                        if (dataConditions.Length > 0) dataConditions.Append(" and");
                        dataConditions.Append(@$"
            data.{COLUMN_ID} >= {offset}");
                    }

                    if (checkedValue.HasValue)
                    {
                        if (dataConditions.Length > 0) dataConditions.Append(" and");
                        dataConditions.Append(@$"
            data.""{columnChecked}"" = {checkedValue.Value}");
                    }

                    // Rows are kept only if their code appears in the condition table. With no
                    // table name, this restriction is dropped entirely.
                    if (!string.IsNullOrEmpty(srcLinksTableName))
                    {
                        if (dataConditions.Length > 0) dataConditions.Append(" and");
                        dataConditions.Append(@$"
            exists (select * from {srcLinksTableName} src_links where data.""{closeCode}""=src_links.""{closeCode}"")");
                    }

                    DbParameter exLinksParam = null;

                    // Mix mode is decided by GetDataColumns from the schemas and the data source
                    // type. In this mode the page is built from the snapshot and then joined with
                    // the union of cached rows and rows needing refresh.
                    if (isCacheMixMode)
                    {
                        var closeCodeUniqueInDatacache =
                             !string.IsNullOrEmpty(closeCodeUnique);

                        // The unique code is preferred as the join key whenever the adjuster
                        // supplies one. Otherwise the plain code is used.
                        var closeCodeFoFilter =
                            closeCodeUniqueInDatacache
                                ? closeCodeUnique
                                : closeCode;
                        // The nocache side uses the unique code only when the nocache table
                        // exists, its schema is known and actually contains that column. In every
                        // other case it falls back to the plain code, so the union still has a
                        // matching key.
                        var closeCodeIsNocacheUnique =
                            nocacheTableName != null && tableSchemaNocache != null
                         && closeCodeUniqueInDatacache
                         && tableSchemaNocache.Contains(closeCodeUnique);
                        var nocacheCloseCode =
                            closeCodeIsNocacheUnique
                                ? closeCodeUnique
                                : closeCode;
                        // A null or empty array produces no parameter. The query then places no
                        // restriction on entry points.
                        exLinksParam =
                            exLinks is null || exLinks.Length == 0
                                ? null
                                : GetDbAccess(arguments).CreateParameter("exLinks", exLinks);

                        // The conditions are handed to the data statement as text, so the page
                        // selection happens inside the data CTE before the join.
                        var dataCondition = dataConditions.ToString();
                        var dataStatement = GetDataStatement(arguments: arguments, clientDataTableName, dataCondition,
                                                            closeCode, closeCodeUnique, columnChecked, columnCheckedOrder, limit, exLinksParam);
                        var dataCacheTableName = await GetCacheTablesUnionForDataAsync(
                                                            arguments, connection, cacheTables, tableSchemaNocache,
                                                            closeCode, closeCodeUnique, nocacheCloseCode,
                                                            columnChecked, columnCheckedOrder, cancellationToken)
                                                       .ConfigureAwait(continueOnCapturedContext: false);
                        // The right join keeps every page row from data even when no cached or
                        // refreshed row matches; the joined columns are then null. A negative
                        // limit turns the limit line into an SQL comment and returns all rows. For
                        // example, limit -1 becomes "--limit -1".
                        result.Append(@$"
with data as ({dataStatement}
)
select {dataColumns}
    
from ({dataCacheTableName}
     ) d
right join data on d.""{closeCodeFoFilter}""=data.""{closeCodeFoFilter}""
order by data.{COLUMN_ID}
{(limit >= 0 ? "" : "--")}limit {limit};
");
                    }
                    else
                    {
                        // With no conditions, the where keyword is commented out. The conditions
                        // text is empty in that case, so nothing follows it.
                        result.Append(@$"
select {dataColumns}
from {clientDataTableName} data
{(dataConditions.Length == 0 ? "--" : "")}where {dataConditions}
order by data.{COLUMN_ID}
{(limit >= 0 ? "" : "--")}limit {limit};
");
                    }

                    var outcome = new SchemableRelationalOutcome();
                    // exLinksParam stays null outside mix mode, because only the mix-mode
                    // statement references it.
                    var dataSource =
                        await GetDbAccess(arguments)
                              .ExecuteDataReaderAsync(arguments, connection, CommandType.Text, result.ToString(), 1,
                                                      cancellationToken, exLinksParam)
                              .ConfigureAwait(continueOnCapturedContext: false);
                    // The reader is disposed before the connection in the outer finally. This
                    // holds whether reading succeeds, fails or is cancelled.
                    try
                    {
                        await outcome.ReadAsync(dataSource, cancellationToken: cancellationToken)
                                     .ConfigureAwait(continueOnCapturedContext: false);
                        return outcome;
                    }
                    finally
                    {
                        if (dataSource != null)
                        {
                            await dataSource.DisposeAsync()
                                            .ConfigureAwait(continueOnCapturedContext: false);
                        }
                    }
                }
                finally
                {
                    // The connection is released on every path, including failures while building
                    // or executing the query.
                    if (connection != null)
                    {
                        await connection.DisposeAsync()
                                        .ConfigureAwait(continueOnCapturedContext: false);
                    }
                }
            }
        }

        /// <summary>
        /// Получает записи из снимка списка
        /// </summary>
        /// <param name="arguments">Параметры команды</param>
        /// <param name="tableSchema">Схема таблицы со снимком</param>
        /// <param name="tableSchemaNocache">Таблица для записей, требующих обновления, включая новые</param>
        /// <param name="columns">Список возвращаемых колонок. Значения Null или Пустой массив требует возврата только колонок - идентификатор записи и код</param>
        /// <param name="columnChecked">Колонка маркировки. Если указана вместе с "checkedValue", то возвращаются только записи, у которых колонка равна указанному значению</param>
        /// <param name="columnCheckedOrder">Колонка упорядочивания по маркировке</param>
        /// <param name="cacheTables">Объект информации о сформированных таблицах - таким получается из адаптера ListCache после его сохранения</param>
        /// <param name="dataAdjuster">Адаптер данных<br/>
        /// Только колонки кода и типа открываемого узла типозависимой корневой папки имеют особые функции, остальные просто возвращаются как есть (считываются адаптером типов данных адаптера). В зависимости от типа данных могут требоваться нетривиальнеы действия по корректному считыванию. Передавайте адаптер типов данных чтобы корректно считывались даты и т.п.</param>
        /// <param name="exLinks">Массив id-узлов - точек входа в типы. Шаг, используемый для диапазонов, используется при итерации по массиву B при внутреннем цикле по данным выборки для сокращения блоков выполнения. Пустой массив или NULL эквивалентны команде INNER JOIN source_links ON data.L = source_links.l . Если не пустой массив используется схема INNER JOIN exLinks L_EX ON data.L=L_EX.L INNER JOIN source_links ON source_links.L = L_EX.L<br/>
        /// Шаг, используемый для диапазонов, используется при итерации по массиву B при внутреннем цикле по данным выборки для сокращения блоков выполнения</param>
        /// <param name="conditionPreparer">Метод отдающий выражение фильтра и аргументы к нему с использованием схемы, при необходимости. Метод описал как ("filterName", param) => { return (filterStatement, new DbParameter[] { new DbParameter("Param", param) }); }.<br/>
        /// Можно исключить передачу данного параметра, регулируя форматирование команды в методе.</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Строки выборки</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            CommandArguments arguments,
            TableSchema tableSchema,
            TableSchema tableSchemaNocache,
            string[] columns,
            string columnChecked,
            string columnCheckedOrder,
            CacheTables cacheTables,
            DocumentListAdjuster dataAdjuster,
            int[] exLinks,
            System.Func<string, System.Tuple<string, DbParameter[]>> conditionPreparer = null,
            CancellationToken cancellationToken = default)
        {
            using (var pc = new DebugPerformanceCounter(false, true, "#######  ListCacheAdapter. GetDataAsync"))
            {
                var connection = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken)
                                                             .ConfigureAwait(continueOnCapturedContext: false);
                try
                {
                    var recordsNewTableName = cacheTables.RecordsNewTableName;
                    var nocacheTableName = cacheTables.NocacheTableName;
                    var clientDataTableName = cacheTables.ClientDataTableName;
                    var clientDataFilterCounterTableName = cacheTables.ClientDataFilterCounterTableName;

                    tableSchema = tableSchema
                               ?? await GetTableSchemaAsync(
                                      arguments, connection, tr: null,
                                      recordsNewTableName,
                                      cancellationToken)
                                      .ConfigureAwait(continueOnCapturedContext: false);

                    var closeCode = dataAdjuster.CloseCode;
                    var closeCodeUnique = dataAdjuster.CloseCodeUnique;

                    var dataColumns = GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType,
                                                     closeCode, closeCodeUnique, columnChecked, columnCheckedOrder,
                                                     columns, /*levelTableSet*/true, out var isCacheMixMode);
                    var result = new StringBuilder();
                    // The preparer receives the filter counter table name, so its condition can
                    // refer to the current filter value. The parameters it returns are bound to
                    // the same command.
                    var (conditionStatement, conditionParameters) =
                        conditionPreparer?.Invoke(clientDataFilterCounterTableName)
                        ?? System.Tuple.Create("1 = 1", System.Array.Empty<DbParameter>());
                    DbParameter exLinksParam = null;

                    if (isCacheMixMode)
                    {
                        var closeCodeUniqueInDatacache =
                             !string.IsNullOrEmpty(closeCodeUnique);
                        var closeCodeFoFilter =
                            closeCodeUniqueInDatacache
                                ? closeCodeUnique
                                : closeCode;
                        // The same rule as in the first variant applies here: the unique code is
                        // used on the nocache side only if that table exists and has the column.
                        var closeCodeNoCacheOwrerride =
                             nocacheTableName != null && tableSchemaNocache != null
                          && closeCodeUniqueInDatacache
                          && tableSchemaNocache.Contains(closeCodeUnique)
                                ? closeCodeUnique
                                : closeCode;
                        exLinksParam =
                            exLinks is null || exLinks.Length == 0
                                ? null
                                : GetDbAccess(arguments).CreateParameter("exLinks", exLinks);
                        // Unlike the first variant, the entry points are passed into the union
                        // itself, so the union output is already restricted by them.
                        var dataCacheTableName = await GetCacheTablesUnionAsync(
                                                            arguments, connection, tr: null, cacheTables,
                                                            tableSchemaNocache, closeCode, closeCodeUnique,
                                                            closeCodeNoCacheOwrerride, exLinksParam, cancellationToken)
                                                       .ConfigureAwait(continueOnCapturedContext: false);
                        // This is an inner join, so only snapshot rows that match the caller's
                        // condition and also have a cached or refreshed row are returned. The mark
                        // column is added to the inner selection only when a column name is given;
                        // otherwise that line is commented out. No limit is applied, so the whole
                        // matching set is read.
                        result.Append(@$"
select {dataColumns}
    
from ({dataCacheTableName}
     ) d
     join (
        select
              data.{COLUMN_ID}
            , data.""{ToSrv(closeCodeFoFilter)}"" as ""{closeCodeFoFilter}""
            {(!string.IsNullOrEmpty(columnChecked) ? ", " : "--")}data.""{columnChecked}""        
        from {clientDataTableName} data
        where {conditionStatement}
     ) data on d.""{closeCodeFoFilter}""=data.""{closeCodeFoFilter}""

order by data.{COLUMN_ID};
");
                    }
                    else
                    {
                        // No limit or offset is applied here. Paging, if needed, has to be
                        // expressed in the caller's condition.
                        result.Append(@$"
select {dataColumns}
from {clientDataTableName} data
where {conditionStatement}
order by data.{COLUMN_ID}");
                    }

                    var outcome = new SchemableRelationalOutcome();
                    // exLinksParam is appended after the caller's parameters even when it is null.
                    var conditionParametersList =
                        new List<DbParameter>(conditionParameters) { exLinksParam };
                    var dataSource =
                        await GetDbAccess(arguments)
                              .ExecuteDataReaderAsync(arguments, connection, CommandType.Text, result.ToString(),
                                                      1, cancellationToken,
                                                      conditionParametersList.ToArray())
                              .ConfigureAwait(continueOnCapturedContext: false);
                    try
                    {
                        await outcome.ReadAsync(dataSource, cancellationToken: cancellationToken)
                                     .ConfigureAwait(continueOnCapturedContext: false);
                        return outcome;
                    }
                    finally
                    {
                        if (dataSource != null)
                        {
                            await dataSource.DisposeAsync()
                                            .ConfigureAwait(continueOnCapturedContext: false);
                        }
                    }
                }
                finally
                {
                    if (connection != null)
                    {
                        await connection.DisposeAsync()
                                        .ConfigureAwait(continueOnCapturedContext: false);
                    }
                }
            }
        }
    }
}
