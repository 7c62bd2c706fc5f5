/*
 * Implements the list cache service interface by forwarding each supported operation as an HTTP
 * form POST to a remote service whose base address comes from the platform setting
 * ServiceSchemaURL. LoadAsync has to run first: it records the connection arguments and the
 * filter, sort and column state in SessionData and gets the session id that almost every later
 * request sends as sessionid. Each public operation builds a dictionary of string parameters, with
 * arrays, tuples and tables encoded as JSON, and hands it to GetFromService. GetFromService adds
 * the connection fields, posts the request and returns the reply body as text, which the caller
 * deserializes with Json.NET. Filtering and sorting also write the applied filter, the sort
 * columns and the row count back into SessionData, so later calls can rely on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Annotations;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Exceptions;
using Allabex.Core.Extensions;
using Allabex.DbClient;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.SqlFilter;
using Allabex.Webservice.Client;
using Allabex.Webservice.Client.LongCommands;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.ListCache.Services
{
    /// <summary>
    /// Keeps per-session state in SessionData and CacheArguments, so instances are stateful. Each
    /// LoadAsync call overwrites that state, which means a proxy tracks only the most recently
    /// loaded list.
    /// </summary>
    public class ListCacheServiceProxy : IListCacheService
    {
        /// <summary>
        /// Starts as a freshly constructed object so that reads such as SessionId don't throw
        /// before LoadAsync or SetSessionData. The request methods decide whether a session exists
        /// only by testing SessionId for null.
        /// </summary>
        public ListCacheSessionData SessionData { get; private set; } = new ListCacheSessionData();

        private readonly ILogger m_logger;

        public ListCacheServiceProxy(ILoggerFactory loggerFactory)
        {
            m_logger = loggerFactory.CreateLogger<ListCacheServiceProxy>();
        }

        /// <summary>
        /// Re-read from configuration on every access. Trailing and leading slashes are trimmed and
        /// exactly one slash is appended, so a setting ending in "svc//" yields "svc/". The
        /// trailing slash matters because Uri resolution against a base without it would replace
        /// the last path segment instead of appending the method name.
        /// </summary>
        private static string BaseServiceSchemaUrl =>
            ((CollectionConfigSection)CustomSettings<SystemSettings, PlatformConfigSection>.Config).Settings["ServiceSchemaURL"].Trim('/') + "/";

        /// <summary>
        /// Derived from SessionData, so replacing SessionData through SetSessionData or LoadAsync
        /// changes the id that every later request sends.
        /// </summary>
        public string SessionId => SessionData.SessionId;

        /// <summary>
        /// Json.NET skips the members marked JsonIgnore when the proxy is serialized, while
        /// SessionData, SessionId and CacheArguments are still written.
        /// </summary>
        [JsonIgnore]
        public Version Version => new Version("1.0.0.1");

        [JsonIgnore]
        public string UserName => SessionData.UserName;

        [JsonIgnore]
        public string QueueName => "notimplemented";

        [JsonIgnore]
        public string SubQueuePostfix => "notimplemented";

        [JsonIgnore]
        public string TaskName => null;

        [JsonIgnore]
        public bool Exclusive => true;

        /// <summary>
        /// Assigned only by LoadAsync. Every request after it sends these connection fields, and
        /// the SQL filter builder reads its data source type from here.
        /// </summary>
        public CommandArguments CacheArguments { get; private set; }

        public ListCacheSettings Settings { get; }

        /// <summary>
        /// Replaces the whole session object. CacheArguments is not part of it, so on an instance
        /// where LoadAsync never ran, requests go out with null arguments and GetFromService sends
        /// nosession=true instead of the connection fields.
        /// </summary>
        public void SetSessionData(ListCacheSessionData data)
        {
            SessionData = data;
        }

        public event EventHandler<LoadingProgressEventArgs> DataLoadingProgress;

        #region FilterAndSort

        /// <summary>
        /// Shared path for filtering and sorting: sends the request, then updates SessionData. A
        /// null filterCondition means sort only, and in that case the stored filter and row count
        /// are left as they are.
        /// </summary>
        private async Task<int> FilterAndSortInternalAsync([CanBeNull] string filterCondition, string[] filterColumns, Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            // Refuses to run before a session id exists, which normally comes from LoadAsync.
            if (SessionId == null)
            {
                throw new ArgumentNullException(nameof(SessionId));
            }
            // The condition is sent as Base64 of its UTF-8 bytes, so "1=2" travels as "MT0y". A
            // null condition is sent as a null value, while the column arrays are JSON, where null
            // becomes "null".
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"filterColumns", JsonConvert.SerializeObject(filterColumns)},
                {"filterCondition", filterCondition == null ? null : Convert.ToBase64String(Encoding.GetEncoding("UTF-8").GetBytes(filterCondition))},
                {"sortColumns", JsonConvert.SerializeObject(sortColumns)}
            };
            // Unlike most callers this does not use ConfigureAwait(false), so the continuation
            // resumes on the captured context if one exists.
            object response = await GetFromService("FilterAndSortAsync", parameters, CacheArguments, cancellationToken);
            // When GetFromService returns null because no service address is configured, the count
            // is taken as 0.
            int result = response == null ? 0 : JsonConvert.DeserializeObject<int>(response.ToString());
            // Если в результате фильтрации появилось значение фильтра - запишем его и колонки в выходной список колонок фильтруемого запроса в кеше
            if (filterCondition != null)
            {
                // Saved only when a condition was given, so that later GetData calls with
                // withFilter and the HasFilter checks reflect the filter just applied.
                SessionData.FilterColumns = filterColumns;
                SessionData.FilterCondition = filterCondition;
                SessionData.FilteredRowsCount = result;
            }
            // Sort columns are stored on every call, including sort-only calls from SortAsync.
            SessionData.SortColumns = sortColumns;
            // Returns the stored count, not the local result. After a sort-only call it is the
            // count left by the last filter or the one restored from session data, not a value
            // from this response.
            return SessionData.FilteredRowsCount;
        }

        /// <summary>
        /// Reuses the filter, filter columns and sort columns carried inside the identifier's
        /// FilterData.
        /// </summary>
        public async Task<int> FilterAndSortAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return await FilterAndSortInternalAsync(identifier.FilterData.FilterCondition, identifier.FilterData.FilterColumns, identifier.FilterData.SortColumns, cancellationToken);
        }

        /// <summary>
        /// Turns a structured filter into an SQL condition. This needs CacheArguments from
        /// LoadAsync for the data source type and SessionData.TableSchema for column definitions.
        /// With a null filter object the condition is an empty string rather than null, so the
        /// internal method still treats it as a filter and stores it. The call resolves to the
        /// string[] overload with null filter columns.
        /// </summary>
        public Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            string sqlFilter = string.Empty;
            if (objFilter != null)
            {
                sqlFilter = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);
            }

            return FilterAndSortAsync(sqlFilter, null, sortColumns, cancellationToken);
        }


        public Task<int> FilterAndSortAsync(string filterCondition, IEnumerable<string> filterProperties, string[] filterColumns, Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            // Delegates to the overload that takes filter columns, passing the given ones.
            return FilterAndSortAsync(filterCondition, filterColumns, sortColumns, cancellationToken);
        }

        /// <summary>
        /// Same as the overload above, except that the caller's filter columns are passed through
        /// and stored in SessionData along with the built condition.
        /// </summary>
        public Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, string[] filterColumns, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            string sqlFilter = string.Empty;
            if (objFilter != null)
            {
                sqlFilter = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);
            }

            return FilterAndSortAsync(sqlFilter, filterColumns, sortColumns, cancellationToken);
        }

        /// <summary>
        /// Фильтрация.
        /// </summary>
        /// <param name="filterCondition">Условие where. Если указать 1=2 инициализируется пустой кеш.</param>
        /// <param name="sortColumns">Колонки сортировки (Item1- имя колонки, Item2- true если по возрастанию, false - по убыванию).</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Количество записей</returns>

        public async Task<int> FilterAndSortAsync(string filterCondition, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            // The null literal selects the overload taking string[] filter columns, so this is a
            // filter without filter columns.
            return await FilterAndSortAsync(filterCondition, null, sortColumns, cancellationToken);
        }

        #endregion

        #region Sort

        /// <summary>
        /// Сортировка
        /// </summary>
        /// <param name="sortColumns">Колонки сортировки (Item1- имя колонки, Item2- true если по возрастанию, false - по убыванию)</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public async Task SortAsync(Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            // A null condition makes this a pure sort: the stored filter and row count stay
            // untouched and only SortColumns changes.
            await FilterAndSortInternalAsync(null, null, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        #endregion

        #region Load

        /// <summary>
        /// Загрузка данных
        /// </summary>
        /// <param name="arguments">Аргументы подключения к БД.</param>
        /// <param name="identifier">Идентификатор набора данных</param>
        /// <param name="awaitNocache">Будет ли готов возвращаемый набор для неотложного использования</param>
        /// <param name="objFilter">Объект фильтра</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>
        ///     <para>result.Item1  - быстрый результат с минимальными полями, без ф-и строки.</para>
        ///     <para>result.Item2  - расширенный результат с прогруженным SessionId (могут быть не установлены расширенные поля запроса такие как рекомендации или признаки активности).</para>
        ///     <para>result.Item3  - запрос кеша, может быть null.</para>
        /// </returns>
        public async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>> LoadAsync<T>(
            CommandArguments arguments,
            DocumentListIdentifier identifier,
            string clientId,
            bool awaitNocache = false,
            DocumentsListFilterObject objFilter = null,
            CancellationToken cancellationToken = default) where T : DocumentListAdapter
        {
            // All of this session state is written before the service is called. If the call
            // throws, SessionData keeps the new values together with the old SessionId.
            SessionData.ClientId = clientId;
            CacheArguments = arguments;
            SessionData.UserName = arguments.ConnectionSettings.UserName;
            SessionData.DataAdjuster = new DocumentListAdjuster(identifier.FilterData.CloseCode, identifier.FilterData.CloseCodeUnique);
            // A new DataGuid on every load, so reloading the same identifier still produces a
            // distinct value.
            SessionData.DataGuid = Guid.NewGuid();
            // Column names from the identifier are normalized through FixColumnNameCase before
            // they are stored.
            SessionData.ColumnChecked = identifier.FilterData.ColumnChecked.FixColumnNameCase();
            SessionData.ColumnRelKey = identifier.RelKey.FixColumnNameCase();
            SessionData.ColumnRelUp = identifier.RelUp.FixColumnNameCase();

            // Seeds filter and sort state from the identifier, so HasFilter and later filter-aware
            // calls reflect the filter the list was loaded with, before any FilterAndSort call.
            SessionData.FilterColumns = identifier.FilterData.FilterColumns;
            SessionData.FilterCondition = identifier.FilterData.FilterCondition;
            SessionData.SortColumns = identifier.FilterData.SortColumns;
            SessionData.ExLinks = identifier.FilterData.ExLinks;
            // The adapter is sent as the full type name of T, and the identifier as its complete
            // JSON.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"identifier", JsonConvert.SerializeObject(identifier)},
                {"adapter", typeof(T).ToString()}
            };

            // Uses the arguments just stored in CacheArguments, so this first request already
            // carries the new connection fields.
            object tuple = await GetFromService("Load", parameters, arguments, cancellationToken).ConfigureAwait(false);
            Tuple<string, DocumentListOutcome> resultConnectionAndOutcome =
                tuple == null ? null : JsonConvert.DeserializeObject<Tuple<string, DocumentListOutcome>>(tuple.ToString());
            string sessionid = resultConnectionAndOutcome?.Item1;

            // A missing session id covers three cases: an unconfigured service address (null
            // reply), a reply without Item1, and a null tuple. All of them end in the same
            // SoftException.
            if (sessionid == null)
            {
                throw new SoftException("Неверно сконфигурирован сервис списка документов.");
            }

            DocumentListOutcome simpleResultOutcome = resultConnectionAndOutcome?.Item2;

            SessionData.SessionId = sessionid;
            if (simpleResultOutcome != null)
            {
                // Takes column names from the first table of the quick outcome.
                // GetDataAsync(offset, limit, withFilter) later requests exactly these columns.
                // This expects the outcome's Data to hold at least one table.
                SessionData.Columns = simpleResultOutcome.Data.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            }

            Task<DocumentListOutcome> additionalCacheRequest = null;
            // Item1 is the quick outcome from the service. Both task slots are returned as null by
            // this implementation.
            return new Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>(
                resultConnectionAndOutcome?.Item2, additionalCacheRequest, null);
        }


        #endregion

        #region Update
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync<T>(ConnectionSettings connectionSettings,
            DocumentListIdentifier identifier, Tuple<long, int> page = null, CancellationToken cancellationToken = default)
            where T : DocumentListAdapter
        {
            // Guard shared by every data request: without a session id no request is sent.
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            // Without a page, offset and limit are sent as null values. With page (100, 50) they
            // are sent as "100" and "50".
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"adapter", typeof(T).ToString()},
                {"identifier", JsonConvert.SerializeObject(identifier)},
                {"offset", page?.Item1.ToString()},
                {"limit", page?.Item2.ToString()}
            };
            object result = await GetFromService("UpdateRecords", parameters, CacheArguments, cancellationToken).ConfigureAwait(false);
            return result == null ? null : JsonConvert.DeserializeObject<Tuple<long[], long[], long[]>>(result.ToString());
        }

        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync<T>(CommandArguments arguments, Tuple<long, int> page = null,
            CancellationToken cancellationToken = default) where T : DocumentListAdapter
        {
            // Expects the first argument to be a DocumentListIdentifier. Any other type makes the
            // cast throw InvalidCastException before any request is sent.
            return await UpdateRecordsAsync<T>(arguments.ConnectionSettings, (DocumentListIdentifier) arguments[0], page, cancellationToken);
        }

        #endregion

        #region Data

        /// <summary>
        /// Выборка из таблицы данных
        /// </summary>
        /// <param name="offset">Сдвиг</param>
        /// <param name="limit">Количество строк</param>
        /// <param name="cancellationToken">Token отмены запроса.</param>
        /// <returns>Таблица данных из кэша.</returns>
    
        public async Task<SchemableRelationalOutcome> GetDataAsync(long offset = 0, int limit = 1, CancellationToken cancellationToken = default)
        {
            // Guard shared by every data request: without a session id no request is sent.
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            // The offset travels under the key "start". With the defaults this asks for one row
            // starting at offset 0.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"start", offset.ToString()},
                {"limit", limit.ToString()}
            };
            object result = await GetFromService("GetData", parameters, CacheArguments, cancellationToken);
            return result == null ? null : JsonConvert.DeserializeObject<SchemableRelationalOutcome>(result.ToString());
        }

        /// <summary>
        /// Выборка из таблицы строковых данных
        /// </summary>
        /// <param name="offset">Сдвиг</param>
        /// <param name="limit">Количество строк</param>
        /// <param name="withFilter">относится ли вызов к данным с учетом отбора</param>
        /// <param name="cancellationToken">Token отмены запроса.</param>
        /// <returns>Таблица данных из кэша.</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(long offset,
            int limit, bool withFilter, CancellationToken cancellationToken = default)
        {
            // Requests the column set captured by LoadAsync. Before a load, SessionData.Columns
            // comes from whatever session object is current. Passing null for checkedValue selects
            // rows regardless of their marks.
            return await GetDataAsync(SessionData.Columns, offset, limit, withFilter, null, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Выборка из таблицы строковых данных
        /// </summary>
        /// <param name="columns">выбираемые колонки</param>
        /// <param name="offset">Сдвиг</param>
        /// <param name="limit">Количество строк</param>
        /// <param name="withFilter">относится ли вызов к данным с учетом отбора</param>
        /// <param name="checkedValue">отбирать данные по отмеченным значениям? 0 - невыбранные, 1- выбранные, null- все</param>
        /// <param name="cancellationToken">Token отмены запроса.</param>
        /// <returns>Таблица данных из кэша.</returns>
        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long offset,
            int limit, bool withFilter, int? checkedValue, CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            // A null checkedValue is sent as a null value. 0 and 1 are sent as "0" and "1".
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"columns", JsonConvert.SerializeObject(columns)},
                {"withFilter",withFilter.ToString()},
                {"checkedValue", checkedValue?.ToString()},
                {"start", offset.ToString()},
                {"limit", limit.ToString()}
            };
            object result = await GetFromService("GetData", parameters, CacheArguments, cancellationToken);
            return result == null ? null : JsonConvert.DeserializeObject<SchemableRelationalOutcome>(result.ToString());
        }

        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long[] recordIds, CancellationToken cancellationToken = default)
        {
            // Filter awareness defaults to whether the session currently has a filter.
            return await GetDataAsync(columns, recordIds, SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long[] recordIds, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"columns", JsonConvert.SerializeObject(columns)},
                {"withFilter",withFilter.ToString()},
                {"recordIds", JsonConvert.SerializeObject(recordIds)}
            };
            object result = await GetFromService("GetData", parameters, CacheArguments, cancellationToken);
            return result == null ? null : JsonConvert.DeserializeObject<SchemableRelationalOutcome>(result.ToString());
        }

        /// <summary>
        /// Same shape as the record-id request but keyed by link values. A null reply becomes a
        /// null outcome.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataByLinksAsync(string[] columns, int[] links,
            bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"columns", JsonConvert.SerializeObject(columns)},
                {"withFilter",withFilter.ToString()},
                {"links", JsonConvert.SerializeObject(links)}
            };
            object result = await GetFromService("GetDataByLinks", parameters, CacheArguments, cancellationToken);
            return result != null? JsonConvert.DeserializeObject<SchemableRelationalOutcome>(result.ToString()) : null;
        }

        /// <summary>
        /// Looks up the cache record id for a link or a unique link value. Either one may be null
        /// and is then sent as a null value.
        /// </summary>
        public async Task<long> GetRecordIdAsync(int? link, object linkUnique,
            CancellationToken cancellationToken)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"link", link?.ToString()},
                {"linkUnique", linkUnique?.ToString()},
            };
            object result = await GetFromService("GetRecordId", parameters, CacheArguments, cancellationToken);
            // -1 is returned when the reply is null, which happens when no service address is
            // configured.
            return result == null? -1 : JsonConvert.DeserializeObject<long>(result.ToString());
        }

        /// <summary>
        /// Fetches the child rows of one parent link.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetBranchAsync(string[] columns, int? parentLink, bool withFilter,
            CancellationToken cancellationToken)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"columns", JsonConvert.SerializeObject(columns)},
                {"parentLink", parentLink.ToString()},
                {"withFilter",withFilter.ToString()}
            };
            object result = await GetFromService("GetBranch", parameters, CacheArguments, cancellationToken);
            return result == null? null : JsonConvert.DeserializeObject<SchemableRelationalOutcome>(result.ToString());
        }

        #endregion
        #region CalculateSummaries

        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(CancellationToken cancellationToken = default)
        {
            // Summaries over all columns: null columns serialize to the JSON "null".
            return await CalculateSummariesAsync(null, cancellationToken);
        }

        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, CancellationToken cancellationToken= default)
        {
            // Defaults withFilter to false.
            return await CalculateSummariesAsync(columns, false, cancellationToken);
        }
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, bool withFilter, CancellationToken cancellationToken = default)
        {
            // Only sessionid and the column list are sent to the service.
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"columns",JsonConvert.SerializeObject(columns)}
            };
            object result = await GetFromService("CalculateSummaries", parameters, CacheArguments, cancellationToken);
            return result == null? null : JsonConvert.DeserializeObject<SchemableRelationalOutcome>(result.ToString());
        }

        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns,
            CancellationToken cancellationToken = default)
        {
            // Null sumColumns serializes as JSON "null".
            return await CalculateTotalsAsync(groupingColumns, null, cancellationToken);
        }

        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns,
            string[] sumColumns, CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            // The grouping map is sent as a JSON object from column name to bool, for example
            // {"A":true}.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"groupingColumns",JsonConvert.SerializeObject(groupingColumns)},
                {"sumColumns",JsonConvert.SerializeObject(sumColumns)}
            };
            object result = await GetFromService("CalculateSummaries", parameters, CacheArguments, cancellationToken);
            return result == null? null : JsonConvert.DeserializeObject<SchemableRelationalOutcome>(result.ToString());
        }
        #endregion
        #region SaveToCache

        public Task<EmptyResult> SaveToCacheAsync(
            CommandArguments arguments,
            CacheTables cacheTables,
            CacheInfo cacheInfo,
            DocumentListAdjuster dataAdjuster,
            bool concurrent,
            CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task SaveNonCachedDescAsync(DocumentListOutcome outcome, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }
        #endregion

        public Task<bool> InitializeAsync(CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }
        #region MarkRecords
        public Task MarkRecordsAsync(long recordId, CheckingMode mode, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(CancellationToken cancellationToken = default)
        {
            // Defaults withFilter to false.
            return await CalculateCheckedSummariesAsync(false, cancellationToken);
        }

        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            // The session id is the only parameter sent.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
            };
            object result = await GetFromService("CalculateCheckedSummaries", parameters, CacheArguments, cancellationToken);
            return result == null? null : JsonConvert.DeserializeObject<SchemableRelationalOutcome>(result.ToString());
        }

        #endregion
        /// <summary>
        /// Public entry for a raw SQL condition. Every string-condition overload above ends here.
        /// </summary>
        public async Task<int> FilterAndSortAsync(string filterCondition, string[] filterColumns, Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken);
        }

        public async Task<SchemableRelationalOutcome> GetCheckedLinks2Async(bool withFilter, CancellationToken cancellationToken= default)
        {
            // Asks for every row marked 1 (checkedValue 1) with the close-code column and the
            // OBJECT column, passing -1 for both offset and limit. Filtering is applied only when
            // requested and the session actually has a filter.
            return await GetDataAsync(new string[]{SessionData.DataAdjuster.CloseCode, "OBJECT"}, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken);
        }

        #region CacheManipulations
        /// <summary>
        /// Json.NET writes a DataTable as an array of row objects, one property per column.
        /// </summary>
        public async Task MarkRecordsAsync(DataTable tableMarked, CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"tableMarked", JsonConvert.SerializeObject(tableMarked)}
            };
            await GetFromService("MarkRecords", parameters, CacheArguments, cancellationToken);
        }

        /// <summary>
        /// Both id lists go in one request. A null list serializes as "null".
        /// </summary>
        public async Task MarkRecordsAsync(long[] checkedIds, long[] uncheckedIds,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId},
                {"checkedIds", JsonConvert.SerializeObject(checkedIds)},
                {"uncheckedIds", JsonConvert.SerializeObject(uncheckedIds)}
            };
            await GetFromService("MarkRecords", parameters, CacheArguments, cancellationToken);
        }

        /// <summary>
        /// Null columns leave the column choice to the service. Only marked rows (checkedValue 1)
        /// are requested, with -1 for offset and limit.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedRecordsAsync(bool withFilter, CancellationToken cancellationToken= default)
        {
            return await GetDataAsync(null, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken);
        }

        public async Task<SchemableRelationalOutcome> GetCheckedLinksAsync(bool withFilter, CancellationToken cancellationToken= default)
        {
            // Same as GetCheckedLinks2Async but requests only the close-code column.
            return await GetDataAsync(new[]{SessionData.DataAdjuster.CloseCode}, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken);
        }

        /// <summary>
        /// Has no session guard, so a null SessionId is sent as is. throwErrors is false, so a
        /// failed HTTP status does not raise an exception.
        /// </summary>
        public async Task CleanAsync(CancellationToken cancellationToken = default)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId}
            };
            await GetFromService("Clean", parameters, CacheArguments, cancellationToken, false);
        }
        #endregion



        public Task<EmptyResult> FinalizeSessionAsync(CommandArguments arguments, CacheInfo cacheInfo, string sessionId, bool concurrent, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Like CleanAsync, only sessionid is posted and failed statuses are ignored.
        /// </summary>
        public async Task CleanAllAsync(TimeSpan validityPeriod, CancellationToken cancellationToken = default)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"sessionid", SessionId}
            };
            await GetFromService("CleanAll", parameters, CacheArguments, cancellationToken, false);
        }


        public Task<Task> ResetCacheAsync(string server, string database, string[] objects, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, string server, string database, int[] objects, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sends no session id. The request path is the literal method name, TrySetVersionAsync.
        /// </summary>
        public async Task<bool> TrySetVersionAsync(string server, string database, string version, CancellationToken cancellationToken)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {"server", server},
                {"database", database},
                {"version", version}
            };
            // The reply body is ignored. A failed status returns false, and a completed request
            // returns true.
            try
            {
                await GetFromService(nameof(TrySetVersionAsync), parameters, CacheArguments, cancellationToken);
            }
            catch (ConnectionException)
            {
                return false;
            }
            return true;
        }

        public Task<ListCacheObject[]> GetObjectsAsync(string server, string database, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Обработка отметок на сервере
        /// </summary>
        /// <param name="percentage">процент маркировок доступных к обработке</param>
        /// <param name="objectCode">Кодировка объекта родительской таблицы</param>
        /// <param name="arguments">аргументы подключения</param>
        /// <param name="cancellationToken">токен отмены</param>
        /// <returns>Задача</returns>
        public Task ClearCacheStampsAsync(int percentage, string objectCode, CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        #region Common

        /// <summary>
        /// Single transport for every request. The method name becomes the path under the
        /// configured base address, so "GetData" posts to base + "GetData". Returns null only when
        /// no address is configured, and otherwise returns the reply body as text.
        /// </summary>
        private async Task<object> GetFromService(string method, Dictionary<string, string> parameters, CommandArguments arguments, CancellationToken cancellationToken, bool throwErrors = true)
        {
            // An empty, whitespace or slash-only setting counts as unconfigured. In that case null
            // is returned without any network call, and callers map null to their own defaults.
            if (string.IsNullOrWhiteSpace(BaseServiceSchemaUrl.Trim('/')))
            {
                return null;
            }

            // A new HttpClient is created and disposed for every call.
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(BaseServiceSchemaUrl);
                // With arguments, the request carries the user name, data source type, server and
                // database. Without them it sends only nosession=true.
                Dictionary<string, string> paramDict = arguments == null
                    ? new Dictionary<string, string> { { "nosession", "true" } }
                    : new Dictionary<string, string>
                    {
                        { "userName", arguments.ConnectionSettings.UserName },
                        { "dataSourceType", arguments.ConnectionSettings.DataSourceType.ToString() },
                        { "server", arguments.ConnectionSettings.Server },
                        { "database", arguments.ConnectionSettings.DataBase },
                    };
                // Dictionary.Add throws ArgumentException on a duplicate key, so call parameters
                // must not repeat the keys added above, such as server or database when arguments
                // are present.
                parameters.ToList().ForEach(x => paramDict.Add(x.Key, x.Value));
                using (FormUrlEncodedContent2 content = new FormUrlEncodedContent2(paramDict))
                {
                    // A null method posts to the base address itself.
                    HttpResponseMessage response = await client.PostAsync(method ?? "", content, cancellationToken);
                    // With throwErrors false, a failed status is not an error: the failure body is
                    // read and returned like a normal reply.
                    if (!response.IsSuccessStatusCode && throwErrors)
                    {
                        throw new ConnectionException($"Service {BaseServiceSchemaUrl}{method} not success. {response.StatusCode}");
                    }

                    // Reads the body as a string. Callers parse that text with Json.NET into the
                    // type they expect.
                    return await response.Content.ReadAsStringAsync(cancellationToken);
                }
            }
        }

        #endregion

    }
}
