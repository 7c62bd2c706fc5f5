namespace Allabex.WebNext.ListCache.Services
{
    using System.Collections.Generic;
    using System.Data;
    using System.Text.Json.Serialization;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.DomainObjects.Adapters;
    using Allabex.Core.DomainObjects.Caching;
    using Allabex.Core.DomainObjects.OutcomeIdentifiers;
    using Allabex.Core.DomainObjects.Results;
    using Allabex.Core.Data;
    using Allabex.Core.Data.DataSchema;
    using Allabex.Core.Identifiers;
    using Allabex.DbClient;
    using Allabex.DbClient.DataSchema;
    using Allabex.Utilities;
    using Allabex.WebNext.ListCache.Abstract;
    using Allabex.WebNext.ListCache.DbAccess;
    using Allabex.WebNext.ListCache.Models;
    using Allabex.WebNext.ListCache.SqlFilter;
    using Allabex.Webservice.Client.LongCommands;
    using System;
    using System.Linq;



    public class ListCacheServiceError<TAdapter, TIdentifier, TOutcome> : IListCacheService<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        [NonSerialized] private readonly SettingsAdapter m_settingsAdapter;

        private readonly IDomainProxy m_domainProxy;

        /// <summary>
        /// Сеансовые данные сервиса кэширования при работе в ListCache из 173
        /// </summary>
        public ListCacheSessionData SessionData { get; private set; }

        /// <summary>
        /// Идентификатор сессии
        /// </summary>
        public string SessionId => SessionData.SessionId;

        /// <summary>
        /// Версия сервиса
        /// </summary>
        [JsonIgnore]
        public Version Version => new("1.0.0.513");

        /// <summary>
        /// Имя пользователя
        /// </summary>
        [JsonIgnore]
        public string UserName => SessionData.UserName;

        /// <summary>
        /// Имя очереди
        /// </summary>
        [JsonIgnore]
        public string QueueName => "list_error";

        /// <summary>
        /// Постфикс для субочереди
        /// </summary>
        [JsonIgnore]
        public string SubQueuePostfix => null;

        /// <summary>
        /// Имя задачи
        /// </summary>
        [JsonIgnore]
        public string TaskName => null;

        /// <summary>
        /// Необходимо исключительное выполнение задачи (к одной передаче одно подключение)
        /// </summary>
        [JsonIgnore]
        public bool Exclusive => true;

        /// <summary>
        /// Параметры вызова команд
        /// </summary>
        public CommandArguments CacheArguments => CacheAdapter.Arguments;

        /// <summary>
        /// Параметры кэширования
        /// </summary>
        public ListCacheSettings Settings => CacheAdapter.Settings;

        /// <summary>
        /// Адаптер БД для доступа к таблицам кеширования
        /// </summary>
        private ListCacheSQLiteAdapter CacheAdapter { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="settingsAdapter">Адаптер настроек</param>
        /// <param name="domainProxy">Прокси для работы с БД</param>
        /// <param name="cacheAdapter">Адаптер базы кэширования</param>
        /// <exception cref="ArgumentNullException">Не задан адаптер кэширования</exception>
        public ListCacheServiceError(SettingsAdapter settingsAdapter, IDomainProxy domainProxy,
            ListCacheSQLiteAdapter cacheAdapter)
        {
            m_settingsAdapter = settingsAdapter;
            m_domainProxy = domainProxy;
            CacheAdapter = cacheAdapter ?? throw new ArgumentNullException(nameof(cacheAdapter));

            SessionData = new ListCacheSessionData();
        }

        /// <summary>
        /// Метод устанавливает сеансовые данные
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void SetSessionData(ListCacheSessionData data)
        {
            SessionData = data ?? throw new ArgumentNullException(nameof(data));
            if (data.CacheConnectionSettings != null) CacheAdapter?.SetConnectionSettings(data.CacheConnectionSettings);
        }

        /// <summary>
        /// Состояние загрузки данных
        /// </summary>
        public event EventHandler<LoadingProgressEventArgs> DataLoadingProgress;


        private void FireDataLoadingProgress(LoadingProgressEventArgs args)
        {
            DataLoadingProgress?.Invoke(this, args);
        }

        public async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>> LoadAsync(CommandArguments arguments,
            DocumentListIdentifier identifier, string clientId, bool awaitNocache = false,
            DocumentsListFilterObject objFilter = null, CancellationToken cancellationToken = default)
        {
            SessionData.ClientId = clientId;
            SessionData.UserName = arguments.ConnectionSettings.UserName;

            SessionData.DataAdjuster = new DocumentListAdjuster(identifier.FilterData.CloseCode,
                identifier.FilterData.CloseCodeUnique);

            /* Загружаем данные из базы */

            SessionData.DataGuid = Guid.NewGuid();
            SessionData.SessionId = "t" + ShortGuid.EncodeZBase32(SessionData.DataGuid);

            SessionData.CacheConnectionSettings =
                ListCacheSQLiteHelper.GetConnectionSettings(arguments, SessionData.DataGuid.ToString());

            SessionData.ColumnChecked = ColumnNameFixer.FixColumnNameCase(identifier.FilterData.ColumnChecked);
            SessionData.ColumnRelKey = ColumnNameFixer.FixColumnNameCase(identifier.RelKey);
            SessionData.ColumnRelUp = ColumnNameFixer.FixColumnNameCase(identifier.RelUp);

            var outcome = await CacheAdapter.LoadOutcomeAsync(SessionData.DataGuid.ToString(), SessionData.ColumnChecked, cancellationToken)
                .ConfigureAwait(false);

            /* Удаляем служебную колонку идентификатора записи */

            // The cache table read back keys its rows by this column: the key goes with it.
            outcome.Data.Tables[0].PrimaryKey = null;
            if (outcome.Data.Tables[0].Columns.Contains(CacheAdapter.ColumnId))
                outcome.Data.Tables[0].Columns.Remove(CacheAdapter.ColumnId);

            /* Сбрасываем закэшированную выборку сеанса */

            SessionData.TableSchema = null;
            SessionData.TableSchemaNoCache = null;

            SessionData.TableSchema ??= outcome.DataSchema[0];

            /* Сбрасываем уникальный закрывающий код, если его нет в составе колонок */

            if (!SessionData.TableSchema.Contains(SessionData.DataAdjuster.CloseCodeUnique))
                SessionData.DataAdjuster.CloseCodeUnique = null;

            if (objFilter != null)
            {
                string strFilter = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType,
                        objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);

                if (!string.IsNullOrEmpty(strFilter))
                {
                    var isHasFilterCondition = !string.IsNullOrEmpty(identifier.FilterData.FilterCondition);

                    identifier.FilterData.FilterCondition = isHasFilterCondition
                                                                ? $@"{identifier.FilterData.FilterCondition} and ({strFilter})"
                                                                : strFilter;
                }

                identifier.FilterData.FilterColumns ??= GetFilterColumns(
                                                            objFilter.Filters.Select(f => f.Property),
                                                            SessionData.TableSchema,
                                                            SessionData.TableSchemaNoCache);
            }

            string filterCondition = identifier.FilterData.FilterCondition ?? string.Empty;
            string[] filterColumns = identifier.FilterData.FilterColumns;
            string columnCheckedOrder =
                ColumnNameFixer.FixColumnNameCase(identifier.ColumnCheckedOrder);


            /* Загружаем данные клиенту */

            await CacheAdapter.CreateClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.ColumnChecked, columnCheckedOrder, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);

            (SessionData.TableSchemaMarked, SessionData.RowsCount, SessionData.FilteredRowsCount) = await CacheAdapter
                             .BuildClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.ColumnChecked, columnCheckedOrder,
                                 identifier.FilterData.SortColumns, identifier.FilterData.DefaultSortColumns,
                                 filterCondition, filterColumns, SessionData.DataAdjuster, true,
                                 SessionData.RowsCount, identifier.FilterData.ExLinks, SessionData.DataGuid.ToString(),
                                 cancellationToken)
                             .ConfigureAwait(false);
                             
            outcome.AllRowsCount = SessionData.RowsCount;

            /* Сохраняем полный состав колонок для возможности формирования представления при размаркировке записей */

            SessionData.Columns = (from DataColumn c in outcome.Data.Tables[0].Columns select c.ColumnName).ToArray();

            /* Сохраняем имя колонки маркировки только если выборка присутствует */

            SessionData.ColumnCheckedOrder = SessionData.TableSchemaMarked?.Contains(columnCheckedOrder) == true
                                                 ? columnCheckedOrder
                                                 : null;

            /* Сохраняем имена фильтруемых колонок */

            SessionData.FilterColumns = filterColumns;
            SessionData.FilterCondition = filterCondition;
            SessionData.SortColumns = identifier.FilterData.SortColumns;
            SessionData.DefaultSortColumns = identifier.FilterData.DefaultSortColumns;
            SessionData.ExLinks = identifier.FilterData.ExLinks;

            return new Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>(outcome, null, null);
        }

        private static string[] GetFilterColumns(IEnumerable<string> filterProperties, TableSchema tableSchema,
            TableSchema tableSchemaNoCache)
        {
            var filterColumns = new List<string>();

            if(tableSchema != null)   filterColumns.AddRange(tableSchema.Columns.Keys
                            .Where(column => filterProperties.Contains(column))
                            .Select(column => ColumnNameFixer.FixColumnNameCase(column)));
            
            if (tableSchemaNoCache != null)
                filterColumns.AddRange(tableSchemaNoCache.Columns.Keys.Where(column => filterProperties.Contains(column))
                    .Select(column => ColumnNameFixer.FixColumnNameCase(column)));

            return filterColumns.ToArray();
        }

        /// <summary>
        /// Метод фильтрует и сортирует данные по временной таблице в зашифрованной базе
        /// </summary>
        /// <param name="identifier">Идентификатор выборки с параметрами фильтра и сортировки</param>
        public async Task<int> FilterAndSortAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return await FilterAndSortInternalAsync(identifier.FilterData.FilterCondition,
                identifier.FilterData.FilterColumns,
                identifier.FilterData.SortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Метод фильтрует и сортирует данные по временной таблице в зашифрованной базе
        /// </summary>
        /// <param name="objFilter">Фильтр</param>
        /// <param name="sortColumns">Сортировка</param>
        public async Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            return await FilterAndSortAsync(objFilter, null, sortColumns, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод фильтрует и сортирует данные по временной таблице в зашифрованной базе
        /// </summary>
        /// <param name="filterCondition">Условие фильтров</param>
        /// <param name="sortColumns">Сортировка</param>
        public async Task<int> FilterAndSortAsync(string filterCondition, IEnumerable<string> filterProperties,
            string[] filterColumns, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            if (filterColumns == null && filterProperties != null)
            { 
                filterColumns = GetFilterColumns(filterProperties, SessionData.TableSchema, SessionData.TableSchemaNoCache);
            }

            return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Метод фильтрует и сортирует данные по временной таблице в зашифрованной базе
        /// </summary>
        /// <param name="objFilter">Фильтр</param>
        /// <param name="sortColumns">Сортировка</param>
        public async Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, string[] filterColumns,
            Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            if (filterColumns == null && !Utils.IsNullOrEmpty(objFilter))
                filterColumns = GetFilterColumns(objFilter?.Filters.Select(f => f.Property), SessionData.TableSchema, SessionData.TableSchemaNoCache);

            string filterCondition = string.Empty;

            if (objFilter != null)
            {
                filterCondition = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType,
                    objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);

                filterCondition = Regex.Replace(filterCondition, @"to_char\((.*?),'(.*?)'\)",      @"strftime('$2', $1)");
                filterCondition = Regex.Replace(filterCondition, @"::text",  "");
                
                if (!string.IsNullOrEmpty(objFilter.InitFilter)) 
                    filterCondition = string.IsNullOrEmpty(filterCondition)
                                          ? objFilter.InitFilter
                                          : $@"{objFilter.InitFilter} and ({filterCondition})";
            }

            return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод сортирует данные по временной таблице в зашифрованной базе
        /// </summary>
        /// <param name="sortColumns">Сортировка</param>
        public async Task SortAsync(Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            await FilterAndSortInternalAsync(null, null, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Метод фильтрует и сортирует данные по временной таблице в зашифрованной базе
        /// </summary>
        /// <param name="filterCondition">Условие фильтров</param>
        /// <param name="sortColumns">Сортировка</param>
        /// <returns>Количество записей</returns>
        private async Task<int> FilterAndSortInternalAsync(string filterCondition, string[] filterColumns,
            Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty)
                throw new Exception("Нет сеансовых данных для фильтрации/сортировки");


            (_, _, var filteredRowsCount) = await CacheAdapter.BuildClientDataTableAsync(CacheArguments, SessionData.TableSchema,
                    SessionData.ColumnChecked, SessionData.ColumnCheckedOrder,
                    sortColumns, SessionData.DefaultSortColumns,
                    filterCondition ?? (string.IsNullOrEmpty(SessionData.FilterCondition)
                        ? SessionData.FilterCondition
                        : filterCondition), filterColumns, SessionData.DataAdjuster, false,
                    SessionData.RowsCount, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken)
                .ConfigureAwait(false);

            if (filterCondition != null)
            {
                SessionData.FilterColumns = filterColumns;
                SessionData.FilterCondition = filterCondition;
                SessionData.FilteredRowsCount = filteredRowsCount;
            }

            SessionData.SortColumns = sortColumns;

            return filteredRowsCount;
        }

        /// <summary>
        /// Метод обновляет данные во временной таблице в зашифрованной базе при наличии идентификаторов для обновления
        /// </summary>
        /// <param name="identifier">Идентификатор выборки с параметрами для обновления списка</param>
        /// <returns>Идентификаторы записей страницы: снятых с маркировки, добавленных и выбывших (null - состав страницы изменен)</returns>
        /// <exception cref="Exception">Нет сеансовых данных для обновления</exception>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync(DataSource dataSource, DocumentListIdentifier identifier, 
            Tuple<long, int> page = null, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource)
            {
                Arguments = new object[] { identifier }
            };

            return await UpdateRecordsAsync(arguments, page, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод обновляет данные во временной таблице в зашифрованной базе при наличии идентификаторов для обновления
        /// </summary>
        /// <param name="arguments">Параметры вызова команды с идентификатором выборки с параметрами для обновления списка</param>
        /// <returns>Идентификаторы записей страницы: снятых с маркировки, добавленных и выбывших (null - состав страницы изменен)</returns>
        /// <exception cref="Exception">Нет сеансовых данных для обновления</exception>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync(CommandArguments arguments,
            Tuple<long, int> page = null, CancellationToken cancellationToken = default)
        {
            string closeCode = SessionData.DataAdjuster.CloseCode;
            string closeCodeUnique = SessionData.DataAdjuster.CloseCodeUnique;

            bool hasUnique = !string.IsNullOrEmpty(closeCodeUnique);

            Tuple<long[], long[], long[]> result = null;

            var p = (DocumentListIdentifier)arguments[0];

            if ((p.Links == null || p.Links.Count == 0) && (p.Values is not { Count: > 0 })) return result;

            if (SessionData.DataGuid == Guid.Empty)
                throw new Exception("Нет сеансовых данных для обновления");

            DataTable pageMarkedTable = null;

            if (page != null)
                pageMarkedTable = await GetPageMarkedTable(closeCode, closeCodeUnique,
                        page, cancellationToken)
                    .ConfigureAwait(false);

            /* Сохраняем состав аргументов и колонок для возврата к состоянию при ошибках */
            var requestColumns = p.FilterData.Columns;

            /* Формируем набор колонок для защиты от обновления удаленных колонок с кэшированием 
             * включая закрывающие коды, так как идентификатор записи здесь не требуется */

            try
            {
                if (p.FilterData.Columns is not { Length: > 0 })
                {
                    if (SessionData.TableSchema == null)
                        throw new ArgumentNullException(nameof(SessionData.Columns),
                            "Не определен состав колонок");

                    p.FilterData.Columns = SessionData.TableSchema.Columns.Keys.ToArray();                
                    

                    if (SessionData.TableSchemaNoCache != null)
                    {
                        var columns = new List<string>(p.FilterData.Columns);

                        foreach (var key in SessionData.TableSchemaNoCache.Columns.Keys.Where(key =>
                                                                                                  !columns
                                                                                                          .Contains(key)))
                            columns.Add(key);


                        p.FilterData.Columns = columns.ToArray();
                    }
                }


                /* Загружаем новую выборку данных по идентификаторам */

                var (outcome, otherLinks) = await LoadDataByLinksAsync(p, cancellationToken)
                                                .ConfigureAwait(false);

                /* Флаг, определяющий сохранение данных записи после обновления */
                bool isSaveRecords = !string.IsNullOrEmpty(SessionData.ColumnChecked) &&
                                     p.FilterData.Columns.Contains(SessionData.ColumnChecked,
                                         StringComparer.OrdinalIgnoreCase) &&
                                     outcome?.DataSchema[0].Contains(SessionData.ColumnChecked) == true;

                if (isSaveRecords)
                {
                    var keepRecordsMarked = (await m_domainProxy.ExecuteAsync(
                        () => m_settingsAdapter.GetValue1Async(arguments: arguments,
                            null, "NASTR_KEEP_RECORDS_MARKED", "BIT_VALUE",
                            defaultValue: 0,
                            expirationPeriod: TimeSpan.FromMinutes(1),
                            cancellationToken: cancellationToken), cancellationToken).ConfigureAwait(false))?.Value == "1";
                }

                /* Добавляем запись с обновленными данными в выборку
                 * с использованием формы для возможности запуска
                 * через класс адаптера для расширения функционала */

                if (outcome != null)
                {
                    (int rowsCount, int filteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(CacheArguments,
                                                                 outcome.DataSchema[0], SessionData.TableSchema,
                                                                 SessionData.DataAdjuster, SessionData.ColumnChecked,
                                                                 SessionData.ColumnCheckedOrder,
                                                                 SessionData.FilterCondition,
                                                                 SessionData.FilterColumns,
                                                                 SessionData.DataGuid.ToString(), SessionData.ExLinks,
                                                                 cancellationToken).ConfigureAwait(false);

                    SessionData.RowsCount = rowsCount;
                    SessionData.FilteredRowsCount = filteredRowsCount;
                }

                /* Дополнительно обрабатываем группирующие коды для получения всего набора кодов вложенных объектов для обновления */

                if (!string.IsNullOrEmpty(SessionData.GroupColumn))
                {
                    string[] groupColumns = (!SessionData.GroupColumn.Contains(','))
                                                ? new[] { SessionData.GroupColumn }
                                                : SessionData.GroupColumn.Split(',').Select(c => c.Trim())
                                                    .ToArray();

                    string[] columns = p.Values?.Count > 0 ? 
                        new[] { SessionData.DataAdjuster.CloseCode, "OBJECT" }
                        : new[] { SessionData.DataAdjuster.CloseCode };

                    var groupingLinksData = await CacheAdapter.GetLinksAsync(CacheArguments, columns,
                        groupColumns, SessionData.ColumnChecked, SessionData.DataAdjuster,
                        SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);

                    /* Дополняем идентификатор данных загружаемой группы кодами из кеша */

                    DocumentListIdentifier groupingIdentifier = null;

                    if (groupingLinksData.Data?.Tables is { Count: > 0 } &&
                        groupingLinksData.Data.Tables[0].Columns.Count > 0)
                    {
                        groupingIdentifier = p.JsonCopy<DocumentListIdentifier>();

                        if (p.Values?.Count > 0)
                        {
                            groupingIdentifier.Values = new List<string[]>();

                            foreach (DataRow row in groupingLinksData.Data.Tables[0].Rows)
                                groupingIdentifier.Values.Add(new[] { row[1].ToString(), row[0].ToString() });
                        }

                        if (p.Links?.Count > 0)
                        {
                            groupingIdentifier.Links = new List<string>();

                            foreach (DataRow row in groupingLinksData.Data.Tables[0].Rows)
                                groupingIdentifier.Links.Add(row[0].ToString());
                        }
                    }

                    /* Получаем состав группы и объединяем его с основным списком кодов */

                    if (groupingIdentifier?.Values?.Count > 0 || groupingIdentifier?.Links?.Count > 0)
                    {
                        var (updatedOutcome, updatedOtherLinks) = await LoadDataByLinksAsync(groupingIdentifier, cancellationToken)
                                               .ConfigureAwait(false);

                        if (updatedOutcome != null)
                        {
                            (int rowsCount, int filteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(CacheArguments,
                                                                 updatedOutcome.DataSchema[0],
                                                                 SessionData.TableSchema,
                                                                 SessionData.DataAdjuster,
                                                                 SessionData.ColumnChecked,
                                                                 SessionData.ColumnCheckedOrder,
                                                                 SessionData.FilterCondition,
                                                                 SessionData.FilterColumns,
                                                                 SessionData.DataGuid.ToString(),
                                                                 SessionData.ExLinks, cancellationToken)
                                                             .ConfigureAwait(false);

                            SessionData.RowsCount = rowsCount;
                            SessionData.FilteredRowsCount = filteredRowsCount;

                            if (updatedOtherLinks != null)
                                otherLinks = otherLinks.Union(updatedOtherLinks).ToList();
                        }
                    }

                }

                /* Проверяем данные после фильтра и сортировки для вычисления/определения изменений */

                if (SessionData.SortColumns is { Length: > 0 })
                    await CacheAdapter
                          .BuildClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.ColumnChecked,
                              SessionData.ColumnCheckedOrder,
                              SessionData.SortColumns, SessionData.DefaultSortColumns,
                              SessionData.HasFilter ? null : string.Empty,
                              SessionData.FilterColumns, SessionData.DataAdjuster, false, SessionData.RowsCount,
                              SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken)
                          .ConfigureAwait(false);

                if (pageMarkedTable != null)
                {
                    bool isChange = false;

                    var uncheckedIds = new List<long>();
                    var addedIds = new List<long>();
                    var lostIds = new List<long>();

                    var pageMarkedTableNew = await GetPageMarkedTable(closeCode, closeCodeUnique,
                            page, cancellationToken)
                        .ConfigureAwait(false);


                    for (int i = 0; i < Math.Min(pageMarkedTable.Rows.Count, pageMarkedTableNew.Rows.Count); i++)
                    {
                        DataRow row = pageMarkedTable.Rows[i];
                        DataRow rowNew = pageMarkedTableNew.Rows[i];

                        if (!(Equals(row[CacheAdapter.ColumnId], rowNew[CacheAdapter.ColumnId]) &&
                              Equals(row[closeCode], rowNew[closeCode])) ||
                            (hasUnique && !Equals(row[closeCodeUnique], rowNew[closeCodeUnique])))
                        {
                            isChange = true;
                            break;
                        }

                        if (otherLinks.Contains(rowNew[closeCode].ToString()))
                            uncheckedIds.Add(Convert.ToInt64(rowNew[CacheAdapter.ColumnId]));
                    }
                   
                    if (!isChange)
                    {
                        if (pageMarkedTable.Rows.Count <= pageMarkedTableNew.Rows.Count)
                        {
                            for (int i = pageMarkedTable.Rows.Count; i < pageMarkedTableNew.Rows.Count; i++)
                            {
                                DataRow row = pageMarkedTableNew.Rows[i];

                                addedIds.Add(Convert.ToInt64(row[CacheAdapter.ColumnId]));
                            }
                        }
                        else
                        {
                            for (int i = pageMarkedTableNew.Rows.Count; i < pageMarkedTable.Rows.Count; i++)
                            {
                                DataRow row = pageMarkedTable.Rows[i];

                                lostIds.Add(Convert.ToInt64(row[CacheAdapter.ColumnId]));
                            }
                        }

                        result = new Tuple<long[], long[], long[]>(uncheckedIds.ToArray(), addedIds.ToArray(),
                            lostIds.ToArray());
                    }
                }

            }
            finally
            {
                /* Возвращаем состав аргументов и колонок к исходному */
                if (requestColumns is not { Length: > 0 })
                    p.FilterData.Columns = requestColumns;
            }

            return result;
        }

        /// <summary>
        /// Метод возвращает таблицу идентификаторов и кодов записей страницы
        /// </summary>
        /// <param name="closeCode">Закрывающий код</param>
        /// <param name="closeCodeUnique">Уникальный закрывающий код</param>
        /// <param name="page">Страница (сдвиг и количество записей)</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Таблица записей страницы</returns>
        private async Task<DataTable> GetPageMarkedTable(string closeCode, string closeCodeUnique,
            Tuple<long, int> page, CancellationToken cancellationToken)
        {
            var pageOutcome = await CacheAdapter.GetDataAsync(CacheArguments, SessionData.TableSchema,
                    new[] { CacheAdapter.ColumnId, closeCode, closeCodeUnique }, null, null,
                    SessionData.DataAdjuster, page.Item1, page.Item2, SessionData.ExLinks,
                    SessionData.DataGuid.ToString(), cancellationToken)
                .ConfigureAwait(false);

            return pageOutcome.Data.Tables[0];
        }


        /// <summary>
        /// Метод загружает данные записей по коду связи и набор идентификаторов кодов записей
        /// </summary>
        /// <param name="identifier">Идентификатор набора записей</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Набор данных соответствующих записей</returns>
        private async Task<Tuple<TOutcome, List<string>>> LoadDataByLinksAsync(
            DocumentListIdentifier identifier, CancellationToken cancellationToken)
        {
            List<string> links = null;
            TOutcome outcome;

            using (var internalCts = new CancellationTokenSource())
            {
                var internalToken = internalCts.Token;
                using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(internalToken, cancellationToken))
                {
                    var linkedToken = linkedCts.Token;

                    var tasks = new List<Task>();

                    ColumnSchema closeCodeSchema = SessionData.TableSchema[SessionData.DataAdjuster.CloseCode];

                    Task<List<string>> taskLinks = CacheAdapter.WriteLinksAsync(closeCodeSchema,
                                                       identifier.Values, identifier.Links);

                    tasks.Add(taskLinks);


                    Task<DocumentListOutcome> taskUpd = CacheAdapter.LoadOutcomeAsync(
                        $"{SessionData.DataGuid}_changed", SessionData.ColumnChecked, linkedToken);

                    tasks.Add(taskUpd);

                    while (tasks.Any())
                    {
                        try
                        {
                            var task = await Task.WhenAny(tasks)
                                           .ConfigureAwait(false);

                            tasks.Remove(task);

                            if (task == taskLinks) links = await taskLinks;
                            else
                                await task;
                        }
                        catch
                        {
                            internalCts.Cancel();
                            throw;
                        }
                    }

                    outcome = taskUpd.Result as TOutcome;
                }
            }

            return Tuple.Create<TOutcome, List<string>>(outcome, links);
        }


        /// <summary>
        /// Метод возвращает отфильтрованные данные из кэша в указанном диапазоне
        /// </summary>
        /// <param name="offset">Сдвиг</param>
        /// <param name="limit">Количество записей</param>
        /// <returns>Набор данных</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(long offset,
            int limit, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(offset, limit, SessionData.HasFilter, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает данные из кэша в указанном диапазоне с возможностью применения фильтра
        /// </summary>
        /// <param name="offset">Сдвиг</param>
        /// <param name="limit">Количество записей</param>
        /// <param name="withFilter">Требуется ли применение фильтра: true - в выборку включаются только записи с наличием признака маркировки записи, false - в выборку включаются все записи</param>
        /// <returns>Набор данных из выборки</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(long offset, int limit,
            bool withFilter, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(SessionData?.Columns, offset, limit, withFilter, 
                                   null, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает данные из кэша в указанном диапазоне с возможностью применения фильтра
        /// </summary>
        /// <param name="offset">Сдвиг</param>
        /// <param name="limit">Количество записей</param>
        /// <param name="withFilter">Требуется ли применение фильтра: true - в выборку включаются только записи с наличием признака маркировки записи, false - в выборку включаются все записи</param>
        /// <param name="columns">Перечень колонок, включаемых в результирующую выборку</param>
        /// <returns>Набор данных из выборки</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long offset,
           int limit, bool withFilter, int? checkedValue, CancellationToken cancellationToken = default)
        {
            if (SessionData == null || SessionData.DataGuid == Guid.Empty)
                throw new Exception("Нет сеансовых данных");

            return await CacheAdapter.GetDataAsync(CacheArguments,
                    SessionData.TableSchema,
                    columns, 
                    SessionData.ColumnChecked, 
                    checkedValue, SessionData.DataAdjuster,
                    offset, limit, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает данные из кэша с перечнем записей
        /// </summary>
        /// <param name="columns">Перечень колонок, включаемых в результирующую выборку</param>
        /// <param name="recordIds">Перечень идентификаторов записей для формирования выборки</param>
        /// <returns>Набор данных из выборки</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns,
            long[] recordIds, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(columns, recordIds, SessionData.HasFilter, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает данные из кэша с перечнем записей
        /// </summary>
        /// <param name="recordIds">Перечень идентификаторов записей для формирования выборки</param>
        /// <param name="withFilter">Требуется ли применение фильтра: true - в выборку включаются только записи с наличием признака маркировки записи, false - в выборку включаются все записи</param>
        /// <param name="columns">Перечень колонок, включаемых в результирующую выборку</param>
        /// <returns>Набор данных из выборки</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns,
            long[] recordIds, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty)
                throw new Exception("Нет сеансовых данных");

            return await CacheAdapter.GetDataAsync(CacheArguments,
                        SessionData.TableSchema, columns,
                        SessionData.DataAdjuster, recordIds, SessionData.ExLinks,
                        SessionData.DataGuid.ToString(), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает набор данных по сформированной выборке на основе входных кодов и запрашиваемых колонок
        /// </summary>
        /// <param name="columns">Требуемые колонки с данными. Для вложенных объектов необходимо указать также их код</param>
        /// <param name="links">Коды запрашиваемых данных</param>
        /// <param name="withFilter">Признак применения фильтра строк при формировании выборки</param>
        /// <returns>Набор данных в разрезе колонок для запрошенных кодов</returns>
        /// <exception cref="Exception">Нет сеансовых данных</exception>
        public async Task<SchemableRelationalOutcome> GetDataByLinksAsync(string[] columns, int[] links, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty)
                throw new Exception("Нет сеансовых данных");

            return await CacheAdapter.GetDataByLinksAsync(CacheArguments, SessionData.DataAdjuster,
                        links, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает идентификатор записи с учетом фильтра, если он определен
        /// </summary>
        /// <param name="link">Код связи</param>
        /// <param name="linkUnique">Уникальный код связи при неуникальном коде связи (<c>null</c> - коды связи уникальны)</param>
        /// <returns>Идентификатор записи</returns>
        /// <exception cref="Exception">Нет сеансовых данных</exception>
        public async Task<long> GetRecordIdAsync(int? link, object linkUnique, CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == Guid.Empty)
                throw new Exception("Нет сеансовых данных");

            return await CacheAdapter.GetRecordIdAsync(CacheArguments, SessionData.TableSchema,
                    SessionData.DataAdjuster, link, linkUnique,
                        SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает набор данных по ветви
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetBranchAsync(string[] columns, int? parentLink, bool withFilter,
            CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == Guid.Empty)
                throw new Exception("Нет сеансовых данных");
            if (string.IsNullOrEmpty(SessionData.ColumnRelKey))
                throw new Exception("Не определена ключевая колонка связи RelKey");
            if (string.IsNullOrEmpty(SessionData.ColumnRelUp))
                throw new Exception("Не определена колонка связи RelUp");

            return await CacheAdapter.GetBranchAsync(CacheArguments, SessionData.TableSchema, columns,
                    SessionData.ColumnRelKey, SessionData.ColumnRelUp, SessionData.DataAdjuster,
                    SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает набор данных по маркированным записям без учета фильтра в выборке
        /// </summary>
        /// <param name="withFilter">Требуется ли применение фильтра: true - в выборку включаются только записи с наличием признака маркировки записи, false - в выборку включаются все записи</param>
        /// <returns>Выборка с данными</returns>
        public async Task<SchemableRelationalOutcome> GetCheckedRecordsAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(null, -1, -1,  
                         withFilter && SessionData.HasFilter, 1, cancellationToken)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает набор кодов маркированных записей без учета фильтра в выборке
        /// </summary>
        /// <param name="withFilter">Требуется ли применение фильтра: true - в выборку включаются только записи с наличием признака маркировки записи, false - в выборку включаются все записи</param>
        /// <returns>Выборка с данными</returns>
        public async Task<SchemableRelationalOutcome> GetCheckedLinksAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(new string[] { SessionData.DataAdjuster.CloseCode }, -1, -1, 
                         withFilter && SessionData.HasFilter, 1, cancellationToken)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод возвращает набор кодов и типов объектов маркированных записей без учета фильтра в выборке
        /// </summary>
        /// <param name="withFilter">Требуется ли применение фильтра: true - в выборку включаются только записи с наличием признака маркировки записи, false - в выборку включаются все записи</param>
        /// <returns>Выборка с данными</returns>
        public async Task<SchemableRelationalOutcome> GetCheckedLinks2Async(bool withFilter, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(new string[] { SessionData.DataAdjuster.CloseCode, "OBJECT" }, -1, -1,
                         withFilter && SessionData.HasFilter, 1, cancellationToken)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет пометку записей как маркированных на основе переданного набора данных
        /// </summary>
        /// <param name="tableMarked">Набор данных помечаемых записей</param>
        public async Task MarkRecordsAsync(DataTable tableMarked, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.DataAdjuster, SessionData.ColumnChecked,
                    SessionData.ColumnCheckedOrder, tableMarked,
                    SessionData.DataGuid.ToString(), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет маркировку и снятие маркировки с указанных записей
        /// </summary>
        /// <param name="checkedIds">Перечень помечаемых записей</param>
        /// <param name="uncheckedIds">Перечень снимаемых меток записей</param>
        public async Task MarkRecordsAsync(long[] checkedIds, long[] uncheckedIds,
            CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.ColumnChecked,
                    SessionData.ColumnCheckedOrder, checkedIds, uncheckedIds,
                    SessionData.DataGuid.ToString(), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет маркировку и снятие маркировки с указанной записи
        /// </summary>
        /// <param name="recordId">Идентификатор записи</param>
        public async Task MarkRecordsAsync(long recordId, CheckingMode mode, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.ColumnChecked,
                    SessionData.ColumnCheckedOrder, recordId, mode,
                    SessionData.DataGuid.ToString(), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет расчет итогов для маркированных записей на основе референса *CalcColumn. Если колонка для расчета не указана, то формируется список колонок по списку расчетов
        /// </summary>
        /// <returns>Выборка с результатом расчета итогов</returns>
        /// <exception cref="Exception">Не определены колонки для расчета, не определена колонка маркировки</exception>
        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(CancellationToken cancellationToken = default)
        {
            return await CalculateCheckedSummariesAsync(SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет расчет итогов для маркированных записей на основе референса *CalcColumn. Если колонка для расчета не указана, то формируется список колонок по списку расчетов
        /// </summary>
        /// <returns>Выборка с результатом расчета итогов</returns>
        /// <exception cref="Exception">Не определены колонки для расчета, не определена колонка маркировки</exception>
        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
                throw new Exception("Не определены колонки для расчета");
            if (string.IsNullOrEmpty(SessionData.ColumnChecked))
                throw new Exception("Не определена колонка маркировки");

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema,
                SessionData.DataAdjuster, SessionData.SummariesColumns.ToArray(), SessionData.ColumnChecked, true,
                SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет расчет итогов для записей с учетом фильтра, если он определен. Если колонка для расчета не указана, то формируется список колонок по списку расчетов
        /// </summary>
        /// <returns>Выборка с результатом расчета итогов</returns>
        /// <exception cref="Exception">Не определены колонки для расчета</exception>
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
                throw new Exception("Не определены колонки для расчета");

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema,
                            SessionData.DataAdjuster, SessionData.SummariesColumns.ToArray(),
                            SessionData.ColumnChecked,
                            false, SessionData.ExLinks, SessionData.DataGuid.ToString(),
                            cancellationToken)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет расчет итогов для записей с учетом фильтра, если он определен. Если колонка для расчета не указана, то формируется список колонок по списку расчетов
        /// </summary>
        /// <param name="columns">Расчетные колонки</param>
        /// <returns>Выборка с результатом расчета итогов</returns>
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, CancellationToken cancellationToken = default)
        {
            return await CalculateSummariesAsync(columns, SessionData.HasFilter, cancellationToken);
        }


            /// <summary>
            /// Метод выполняет расчет итогов для записей с учетом фильтра, если он определен. Если колонка для расчета не указана, то формируется список колонок по списку расчетов
            /// </summary>
            /// <param name="columns">Расчетные колонки</param>
            /// <returns>Выборка с результатом расчета итогов</returns>
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (columns == null || columns.Length == 0) throw new ArgumentNullException(nameof(columns));

            SessionData.SummariesColumns = columns.ToList();

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema,
                            SessionData.DataAdjuster, columns,
                            SessionData.ColumnChecked,
                            false, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет расчет итогов для записей с учетом фильтра, если он определен, с группировкой по переданным колонкам и типам сортировки
        /// </summary>
        /// <param name="groupingColumns">Группирующие колонки (ключ - имя колонки, значение - признак обратной сортировки: true - прямая сортировка, false - обратная)</param>
        /// <returns>Выборка с результатом расчета итогов</returns>
        /// <exception cref="Exception">Не определены колонки для расчета</exception>
        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns, CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
                throw new Exception("Не определены колонки для расчета");

            return await CalculateTotalsAsync(groupingColumns, SessionData.SummariesColumns.ToArray(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет расчет итогов для записей с учетом фильтра, если он определен, с группировкой по переданным колонкам и типам сортировки
        /// </summary>
        /// <param name="groupingColumns">Группирующие колонки (ключ - имя колонки, значение - признак обратной сортировки: true - прямая сортировка, false - обратная)</param>
        /// <param name="sumColumns">Колонки для расчета</param>
        /// <returns>Выборка с результатом расчета итогов</returns>
        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(
            Dictionary<string, bool> groupingColumns, string[] sumColumns, CancellationToken cancellationToken = default)
        {
            return await CacheAdapter.CalculateTotalsAsync(CacheArguments, SessionData.DataAdjuster, groupingColumns, sumColumns,
                           SessionData.ColumnChecked, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// Метод выполняет сохранение данных в кэше из выборки сеанса и сеансового идентификатора
        /// </summary>
        /// <param name="arguments">Аргументы вызова команды для сохранения выборки о кэш</param>
        /// <param name="cacheTables">Таблица с целевыми таблицами и колонками кэша</param>
        /// <param name="cacheInfo">информация о кэше</param>
        /// <param name="dataAdjuster">Параметры настройки обработки данных</param>
        /// <param name="concurrent">Признак работы в конкурентном режиме</param>
        /// <returns>Результат запуска команды сохранения в кеше</returns>
        public async Task<EmptyResult> SaveToCacheAsync(CommandArguments arguments,
                       CacheTables cacheTables, CacheInfo cacheInfo,
                       DocumentListAdjuster dataAdjuster, bool concurrent, CancellationToken cancellationToken)
        {
            return await Task.FromResult(new EmptyResult());
        }

        public async Task SaveNonCachedDescAsync(DocumentListOutcome outcome, CancellationToken cancellationToken)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Метод выполняет проверку и миграцию (при необходимости) базы кэширования
        /// </summary>
        public async Task<bool> InitializeAsync(CancellationToken cancellationToken = default)
        {
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Метод выполняет очистку сеансовых данных
        /// </summary>
        public async Task CleanAsync(CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid != Guid.Empty)
                await CacheAdapter.CleanAsync(CacheArguments, SessionData.DataGuid.ToString(), cancellationToken)
                    .ConfigureAwait(false);

            SessionData.Columns = null;
            SessionData.TableSchemaNoCache = null;
            SessionData.TableSchemaMarked = null;
            SessionData.TableSchema = null;
            SessionData.DataGuid = Guid.Empty;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Метод завершает работу сессии
        /// </summary>
        /// <param name="arguments">Аргументы вызова команды для выполнения операции</param>
        /// <param name="sessionId">Идентификатор сессии</param>
        /// <param name="concurrent">Признак работы в конкурентном режиме</param>
        /// <returns>Результат запуска команды</returns>
        public async Task<EmptyResult> FinalizeSessionAsync(CommandArguments arguments, CacheInfo cacheInfo,
            string sessionId, bool concurrent, CancellationToken cancellationToken)
        {
            return await Task.FromResult(new EmptyResult());
        }

        /// <summary>
        /// Метод выполняет проверку выборок во временных и зашифрованных таблицах и очистку устаревших значений сеансовых выборок
        /// </summary>
        /// <param name="validityPeriod">Период актуальности сеансов</param>
        public async Task CleanAllAsync(TimeSpan validityPeriod, CancellationToken cancellationToken = default)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Метод выполняет сброс кэша по указанным объектам,
        /// возвращая функцию ожидания завершения набора операций с объектами
        /// </summary>
        /// <param name="server">Имя сервера кэша</param>
        /// <param name="database">Имя базы кэша</param>
        /// <param name="objects">Перечень объектов для сброса</param>
        /// <returns>Функция ожидания завершения набора операций с объектами</returns>
        public async Task<Task> ResetCacheAsync(string server, string database, string[] objects, CancellationToken cancellationToken = default)
        {
            return await Task.FromResult(Task.CompletedTask);
        }

        /// <summary>
        /// Метод выполняет удаление кэша по указанным объектам
        /// </summary>
        /// <param name="arguments">Аргументы вызова команды для удаления кэша</param>
        /// <param name="server">Имя сервера кэша</param>
        /// <param name="database">Имя базы кэша</param>
        /// <param name="objects">Перечень объектов для удаления</param>
        /// <returns>Результат выполнения команды</returns>
        public async Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments,
            string server, string database, int[] objects, CancellationToken cancellationToken)
        {
            return await Task.FromResult(new EmptyResult());
        }

        /// <summary>
        /// Метод выполняет попытку установки версии кэша, возвращая признак успешности
        /// </summary>
        /// <param name="server">Имя сервера</param>
        /// <param name="database">Имя базы</param>
        /// <param name="version">Версия кэша</param>
        /// <returns>Признак успешной операции</returns>
        public Task<bool> TrySetVersionAsync(
            string server, string database, string version, CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Метод выполняет получение информации о закэшированных объектах
        /// </summary>
        /// <param name="server">Имя сервера кэширования</param>
        /// <param name="database">База кэширования</param>
        /// <returns>Данные кэширования по объектам в базе сервера кэша</returns>
        public async Task<ListCacheObject[]> GetObjectsAsync(string server, string database, CancellationToken cancellationToken = default)
        {
            return await Task.FromResult((ListCacheObject[])null);
        }

        /// <summary>
        /// Метод выполняет очистку кэша по набору меток, используя параметры БД
        /// </summary>
        /// <param name="percentage">Процент обрезаемых (устаревших) меток кэширования в рамках настроек</param>
        /// <param name="objectCode">Код объекта (0 - все объекты)</param>
        /// <param name="arguments">Аргументы вызова команд монитора синхронизации</param>
        public async Task ClearCacheStampsAsync( int percentage, string objectCode, CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            await CleanAsync(cancellationToken);
        }

        /// <summary>
        /// Метод очищает ресурсы сеанса
        /// </summary>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Асинхронная задача</returns>
        public Task CleanDbAsync(CancellationToken cancellationToken)
        {
            return CleanAsync(cancellationToken);
        }
    }
}
