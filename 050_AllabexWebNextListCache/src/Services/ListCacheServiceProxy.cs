/*
 * Forwards list-cache operations of IListCacheService to a remote HTTP service instead of caching
 * rows locally. Each public call packs its arguments into a string dictionary, mostly as JSON, and
 * GetFromService posts them form-encoded to the configured ServiceSchemaURL, using the operation
 * name as the relative path. LoadAsync has to run first: it stores the command arguments, seeds
 * SessionData from the identifier's filter data and keeps the session id the service returns. Most
 * other calls send that id back as "sessionid" and refuse to run without it. Responses arrive as
 * raw strings and are deserialized with Newtonsoft.Json; a blank service URL makes every request
 * yield null.
 */
namespace Allabex.WebNext.ListCache.Services
{
    using Core.Annotations;
    using Core.Configuration;
    using Core.Data;
    using Core.Data.DataSchema;
    using Core.DomainObjects;
    using Core.DomainObjects.Adapters;
    using Core.DomainObjects.Caching;
    using Core.DomainObjects.OutcomeIdentifiers;
    using Core.DomainObjects.Results;
    using Core.Exceptions;
    using DbClient;
    using Allabex.WebNext.ListCache.Abstract;
    using Allabex.WebNext.ListCache.Models;
    using Allabex.WebNext.ListCache.SqlFilter;
    using Allabex.Webservice.Client;
    using Allabex.Webservice.Client.LongCommands;
    using Allabex.WorkScheduler;
    using MQ.Core;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using Utilities;
    using Version = System.Version;

    /// <summary>
    /// Сервис кэширования
    /// </summary>
    public partial class ListCacheServiceProxy<TAdapter, TIdentifier, TOutcome> : IListCacheService<
        TAdapter,
        TIdentifier,
        TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        private readonly Microsoft.Extensions.Logging.ILogger m_logger;

        /// <summary>
        /// Shared mutable session state for every call on this proxy. It is initialised here so
        /// SessionId and the other pass-through properties can be read before LoadAsync. LoadAsync
        /// and the filtering methods update it, and SetSessionData replaces it as a whole.
        /// </summary>
        public ListCacheSessionData SessionData { get; private set; } = new ListCacheSessionData();

        public ListCacheServiceProxy(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory)
        {
            m_logger = loggerFactory.CreateLogger<ListCacheServiceProxy<TAdapter, TIdentifier, TOutcome>>();
        }

        /// <summary>
        /// Trims slashes from both ends of the setting and appends exactly one, so "svc", "/svc/"
        /// and "svc///" all become "svc/". The trailing slash matters: under standard Uri
        /// resolution a relative method name such as "Load" is appended after the last segment
        /// instead of replacing it. It is read from configuration on every access.
        /// </summary>
        private static string BaseServiceSchemaUrl => CustomSettings<SystemSettings, PlatformConfigSection>.Config
          .Settings["ServiceSchemaURL"].Trim('/') + "/";

        public string SessionId => SessionData.SessionId;

        /// <summary>
        /// The [JsonIgnore] members here and below are left out when Newtonsoft.Json serializes the
        /// proxy. They return fixed values, except UserName, which reads SessionData.
        /// </summary>
        [JsonIgnore]
        public Version Version => new Version("1.0.0.1");

        #region MQSettingsMethods

        [JsonIgnore]
        public string UserName => SessionData.UserName;

        [JsonIgnore]
        public string QueueName => "notimplemented";

        [JsonIgnore]
        public string SubQueuePostfix => "notimplemented";

        [JsonIgnore]
        public string? TaskName => null;

        [JsonIgnore]
        public bool Exclusive { get; } = true;

        #endregion

        #region CacheAbstract

        public event EventHandler<LoadingProgressEventArgs> DataLoadingProgress;

        public CommandArguments CacheArguments { get; private set; }

        public ListCacheSettings Settings { get; }

        /// <summary>
        /// Swaps the whole session object, including its SessionId. All later requests use the new
        /// id and columns, and LoadAsync does not need to run again.
        /// </summary>
        public void SetSessionData(ListCacheSessionData data) => SessionData = data;

        /// <summary>
        /// Starts a remote session: it records the arguments and filter state, posts "Load" with
        /// the serialized identifier and the adapter type name, and keeps the returned session id.
        /// The result tuple carries only the outcome; its second and third items are always null.
        /// </summary>
        public async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>> LoadAsync(
            CommandArguments arguments,
            DocumentListIdentifier? identifier,
            string clientId,
            bool awaitNocache = false,
            DocumentsListFilterObject? objFilter = null,
            CancellationToken cancellationToken = default)
        {
            // These session fields are set before the request is sent, so they change even if the
            // service call then fails.
            this.SessionData.ClientId = clientId;
            this.CacheArguments = arguments;
            this.SessionData.UserName = arguments.ConnectionSettings.UserName;
            // The adjuster keeps the identifier's close codes. GetCheckedLinksAsync and
            // GetCheckedLinks2Async later read CloseCode from it as a column name.
            this.SessionData.DataAdjuster = new DocumentListAdjuster(identifier.FilterData.CloseCode, identifier.FilterData.CloseCodeUnique);
            // Every load gets a fresh DataGuid, even when the same proxy is loaded again.
            this.SessionData.DataGuid = Guid.NewGuid();
            this.SessionData.ColumnChecked = ColumnNameFixer.FixColumnNameCase(identifier.FilterData.ColumnChecked);
            this.SessionData.ColumnRelKey = ColumnNameFixer.FixColumnNameCase(identifier.RelKey);
            this.SessionData.ColumnRelUp = ColumnNameFixer.FixColumnNameCase(identifier.RelUp);

            this.SessionData.FilterColumns = identifier.FilterData.FilterColumns;
            this.SessionData.FilterCondition = identifier.FilterData.FilterCondition;
            this.SessionData.SortColumns = identifier.FilterData.SortColumns;
            this.SessionData.ExLinks = identifier.FilterData.ExLinks;

            // The service receives the adapter as a type-name string from
            // typeof(TAdapter).ToString(), which includes the generic arguments when the adapter
            // type is generic.
            var parameters = new Dictionary<string, string>()
            {
                { "identifier", JsonConvert.SerializeObject(identifier) },
                { "adapter", typeof(TAdapter).ToString() },
            };
            var responseObj = await this.GetFromService("Load", parameters, arguments, cancellationToken);

            // The body is expected to be a JSON pair of (session id, outcome). A null from
            // GetFromService, which happens when the URL is blank, leaves result null.
            var result = responseObj is null ? 
                null : 
                JsonConvert.DeserializeObject<Tuple<string, DocumentListOutcome>>(responseObj.ToString());
            // A missing pair or a null session id ends the load with a SoftException, so SessionId
            // is never overwritten with null here.
            var sessionId = result?.Item1 ?? throw new SoftException(LocalizableResources.ListCacheServiceProxy_LoadAsync_Неверно_сконфигурирован_сервис_списка_документов_);
            var outcome = result?.Item2;
            SessionData.SessionId = sessionId;
            if (outcome is not null)
                SessionData.Columns = outcome.Data.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();

            return new Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>(result?.Item2, null, null);
        }

        /// <summary>
        /// Shared worker for all filter and sort overloads. It posts "FilterAndSortAsync" and
        /// returns the filtered row count kept in SessionData. A null filterCondition means "sort
        /// only": the stored filter columns, condition and count stay as they were. For example,
        /// SortAsync returns the count from the last filter.
        /// </summary>
        private async Task<int> FilterAndSortInternalAsync(
            [CanBeNull] string filterCondition,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            // Requires a session from LoadAsync; unlike the other methods, this one throws
            // ArgumentNullException.
            if (this.SessionId == null)
                throw new ArgumentNullException(nameof(this.SessionId));

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "sessionid", this.SessionId.ToString() },
                { "filterColumns", JsonConvert.SerializeObject(filterColumns) },
                { "filterCondition", filterCondition is null ? null : Convert.ToBase64String(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(filterCondition)) },
                { "sortColumns", JsonConvert.SerializeObject(sortColumns) },
            };


            var responseObj = await GetFromService("FilterAndSortAsync", parameters, this.CacheArguments, cancellationToken);
            // The body must be a JSON integer or null. A null body or a JSON null gives a null
            // count.
            int? filteredRowsCount = responseObj is null ? null : JsonConvert.DeserializeObject<int?>(responseObj.ToString());

            // Any non-null condition, including an empty one, is treated as a new filter. It
            // replaces the stored filter state, and a missing count is stored as 0.
            if (filterCondition is not null)
            {
                SessionData.FilterColumns = filterColumns;
                SessionData.FilterCondition = filterCondition;
                SessionData.FilteredRowsCount = filteredRowsCount ?? 0;
            }

            // Sort columns are stored on every call, whether or not a filter was sent.
            SessionData.SortColumns = sortColumns;

            return SessionData.FilteredRowsCount;
        }

        /// <summary>
        /// Takes condition, filter columns and sort columns from the identifier's FilterData.
        /// </summary>
        public async Task<int> FilterAndSortAsync(
            DocumentListIdentifier identifier,
            CancellationToken cancellationToken = default) => await FilterAndSortInternalAsync
            (
                identifier.FilterData.FilterCondition,
                identifier.FilterData.FilterColumns,
                identifier.FilterData.SortColumns,
                cancellationToken
            );

        /// <summary>
        /// Turns a filter object into an SQL condition, then delegates with null filter columns. A
        /// null objFilter yields String.Empty rather than null, which clears the stored filter
        /// instead of keeping it.
        /// </summary>
        public Task<int> FilterAndSortAsync(
            DocumentsListFilterObject? objFilter,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            string filterCondition = String.Empty;
            if (objFilter is not null)
            {
                // Builds the condition for the data source type in CacheArguments and checks it
                // against the columns of SessionData.TableSchema. CacheArguments is set by
                // LoadAsync, so that call has to come first.
                filterCondition = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, this.SessionData.TableSchema.Columns);
            }
            //объект фильтров приводим к условию фильтрации и передаем на выполнение
            return FilterAndSortAsync(filterCondition, null, sortColumns, cancellationToken);
        }

        /// <summary>
        /// Passes condition, filter columns and sort columns on to the string overload;
        /// filterProperties is not passed on.
        /// </summary>
        public Task<int> FilterAndSortAsync(
            string filterCondition,
            IEnumerable<string> filterProperties,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default) =>
            FilterAndSortAsync(filterCondition, filterColumns, sortColumns, cancellationToken);

        /// <summary>
        /// Same conversion as the two-argument filter-object overload, but it forwards the caller's
        /// filter columns. A null objFilter again becomes an empty condition.
        /// </summary>
        public Task<int> FilterAndSortAsync(
            DocumentsListFilterObject objFilter,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            string filterCondition = String.Empty;
            if (objFilter is not null)
            {
                filterCondition = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, this.SessionData.TableSchema.Columns);
            }
            return FilterAndSortAsync(filterCondition, filterColumns, sortColumns, cancellationToken);
        }

        /// <summary>
        /// The null second argument resolves to the overload that takes string[] filter columns, so
        /// the call goes through FilterAndSortInternalAsync with no filter columns.
        /// </summary>
        public async Task<int> FilterAndSortAsync(
            string filterCondition,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default) =>
            await FilterAndSortAsync(filterCondition, null, sortColumns, cancellationToken);

        /// <summary>
        /// Sort only: the null condition keeps the current filter and its row count in SessionData.
        /// </summary>
        public async Task SortAsync(
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            await FilterAndSortInternalAsync(null, null, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts "UpdateRecords" with the session, adapter type name, identifier and an optional
        /// page. The reply is deserialized into three long arrays, or null when the service returns
        /// nothing.
        /// </summary>
        public async Task<Tuple<long[], long[], long[]>?> UpdateRecordsAsync(
            DataSource dataSource,
            DocumentListIdentifier identifier,
            Tuple<long, int>? page = null,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
                throw new Exception("Нет сеансовых данных");

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "adapter", typeof(TAdapter).ToString() },
                { "identifier", JsonConvert.SerializeObject(identifier) },
                { "offset", page == null ? null : page.Item1.ToString() },
                { "limit", page == null ? null : page.Item2.ToString() }
            };
            var responseObj = await GetFromService("UpdateRecords", parameters, this.CacheArguments, cancellationToken);
            var response = responseObj is null ?
                null :
                JsonConvert.DeserializeObject<Tuple<long[], long[], long[]>>(responseObj.ToString());
            return response;
        }

        public async Task<Tuple<long[], long[], long[]>?> UpdateRecordsAsync(
            CommandArguments arguments,
            Tuple<long, int>? page = null,
            CancellationToken cancellationToken = default)
        {
            // The first command argument must be a DocumentListIdentifier; any other type makes
            // the cast throw InvalidCastException.
            return await UpdateRecordsAsync(new DataSource(arguments), (DocumentListIdentifier)arguments[0], page, cancellationToken);
        }

        /// <summary>
        /// The shortest GetData form sends only start and limit, with no columns, filter flag or
        /// checked value. Its defaults ask for one row from offset 0.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> GetDataAsync(
            long offset = 0,
            int limit = 1,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "start", offset.ToString() },
                { "limit", limit.ToString() },
            };
            var responseObj = await GetFromService("GetData", parameters, this.CacheArguments, cancellationToken);
            return responseObj is not null ? JsonConvert.DeserializeObject<SchemableRelationalOutcome?>(responseObj.ToString()) : null;
        }

        /// <summary>
        /// Uses the column names captured by LoadAsync and sends no checked value.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> GetDataAsync(
            long offset,
            int limit,
            bool withFilter,
            CancellationToken cancellationToken = default) => await GetDataAsync(
            this.SessionData.Columns,
            offset,
            limit,
            withFilter,
            null,
            cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// The most general "GetData" request. The bool is sent as "True" or "False". A null
        /// checkedValue is sent as a null value, while the checked-record helpers below pass 1.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> GetDataAsync(
            string[] columns,
            long offset,
            int limit,
            bool withFilter,
            int? checkedValue,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "columns", JsonConvert.SerializeObject(columns) },
                { "withFilter", withFilter.ToString() },
                { "checkedValue", checkedValue?.ToString() },
                { "start", offset.ToString() },
                { "limit", limit.ToString() },
            };
            var responseObj = await GetFromService("GetData", parameters, this.CacheArguments, cancellationToken);
            return responseObj is not null ? 
                JsonConvert.DeserializeObject<SchemableRelationalOutcome?>(responseObj.ToString()) : 
                null;
        }

        /// <summary>
        /// Applies the filter only when SessionData reports that one is active.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            string[] columns,
            long[] recordIds,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(columns, recordIds, this.SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Selects rows by record id rather than by position; the ids are sent as a JSON array.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            string[] columns,
            long[] recordIds,
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "columns", JsonConvert.SerializeObject(columns) },
                { "withFilter", withFilter.ToString() },
                { "recordIds", JsonConvert.SerializeObject(recordIds) }
            };
            var responseObj = await GetFromService("GetData", parameters, this.CacheArguments, cancellationToken);
            return responseObj is not null ? JsonConvert.DeserializeObject<SchemableRelationalOutcome>(responseObj.ToString()) : null;
        }

        /// <summary>
        /// Like GetData by ids, but it posts "GetDataByLinks" with integer link values.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> GetDataByLinksAsync(
            string[] columns,
            int[] links,
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "columns", JsonConvert.SerializeObject(columns) },
                { "withFilter", withFilter.ToString() },
                { "links", JsonConvert.SerializeObject(links) }
            };
            var responseObj = await GetFromService("GetDataByLinks", parameters, this.CacheArguments, cancellationToken);
            return responseObj is not null ? JsonConvert.DeserializeObject<SchemableRelationalOutcome?>(responseObj.ToString()) : null;
        }

        /// <summary>
        /// Asks the service to map a link and/or its unique value to a record id. It returns -1
        /// when the URL is blank, the body is empty or the JSON value is null.
        /// </summary>
        public async Task<long> GetRecordIdAsync(int? link, object? linkUnique, CancellationToken cancellationToken)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "link", link?.ToString() },
                { "linkUnique", linkUnique?.ToString() }
            };
            var responseObj = await GetFromService("GetRecordId", parameters, this.CacheArguments, cancellationToken);
            return responseObj is null ? -1 : JsonConvert.DeserializeObject<long?>(responseObj.ToString()) ?? -1;
        }

        /// <summary>
        /// Posts "GetBranch" for the rows under one parent link, with the requested columns and
        /// filter flag.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> GetBranchAsync(
            string[] columns,
            int? parentLink,
            bool withFilter,
            CancellationToken cancellationToken)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "columns", JsonConvert.SerializeObject(columns) },
                { "parentLink", parentLink.ToString() },
                { "withFilter", withFilter.ToString() }
            };
            var responseObj = await GetFromService("GetBranch", parameters, this.CacheArguments, cancellationToken);
            return responseObj is not null ? JsonConvert.DeserializeObject<SchemableRelationalOutcome?>(responseObj.ToString()) : null;
        }

        /// <summary>
        /// Delegates with null columns, which serializes to the JSON text "null".
        /// </summary>
        public async Task<SchemableRelationalOutcome?> CalculateSummariesAsync(CancellationToken cancellationToken = default)
        {
            return await CalculateSummariesAsync(null, cancellationToken);
        }

        /// <summary>
        /// Delegates with withFilter set to false.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> CalculateSummariesAsync(
            string[] columns,
            CancellationToken cancellationToken = default)
        {
            return await CalculateSummariesAsync(columns, false, cancellationToken);
        }

        /// <summary>
        /// Posts "CalculateSummaries" with the session and the JSON list of columns. The withFilter
        /// argument is not included in the request.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> CalculateSummariesAsync(
            string[] columns,
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "columns", JsonConvert.SerializeObject(columns) },
            };
            var responseObj = await GetFromService("CalculateSummaries", parameters, this.CacheArguments, cancellationToken);
            return responseObj is not null ? JsonConvert.DeserializeObject<SchemableRelationalOutcome?>(responseObj.ToString()) : null;
        }

        /// <summary>
        /// Delegates with null sum columns, serialized as JSON null.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> CalculateTotalsAsync(
            Dictionary<string, bool> groupingColumns,
            CancellationToken cancellationToken = default)
        {
            return await CalculateTotalsAsync(groupingColumns, null, cancellationToken);
        }

        /// <summary>
        /// Posts to the same "CalculateSummaries" endpoint as the column summaries. The service
        /// tells the two apart by the groupingColumns and sumColumns parameters, which replace
        /// "columns".
        /// </summary>
        public async Task<SchemableRelationalOutcome?> CalculateTotalsAsync(
            Dictionary<string, bool> groupingColumns,
            string[] sumColumns,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            // The grouping map is serialized as a JSON object from column name to bool.
            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "groupingColumns", JsonConvert.SerializeObject(groupingColumns) },
                { "sumColumns", JsonConvert.SerializeObject(sumColumns) },
            };
            var responseObj = await GetFromService("CalculateSummaries", parameters, this.CacheArguments, cancellationToken);
            return responseObj is not null ? JsonConvert.DeserializeObject<SchemableRelationalOutcome?>(responseObj.ToString()) : null;
        }

        /// <summary>
        /// Delegates with withFilter set to false.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> CalculateCheckedSummariesAsync(CancellationToken cancellationToken = default)
        {
            return await CalculateCheckedSummariesAsync(false, cancellationToken);
        }

        /// <summary>
        /// Sends only the session id; the withFilter argument is not included in the request.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> CalculateCheckedSummariesAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() }
            };
            var responseObj = await GetFromService("CalculateCheckedSummaries", parameters, this.CacheArguments, cancellationToken);
            return responseObj is not null ? JsonConvert.DeserializeObject<SchemableRelationalOutcome?>(responseObj.ToString()) : null;
        }

        /// <summary>
        /// Overload that the other string-condition overloads resolve to; it passes everything to
        /// FilterAndSortInternalAsync unchanged.
        /// </summary>
        public async Task<int> FilterAndSortAsync(
            string? filterCondition,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            return await FilterAndSortInternalAsync
            (
                filterCondition,
                filterColumns,
                sortColumns,
                cancellationToken
            );
        }

        /// <summary>
        /// Reads the close-code column plus "OBJECT" for checked rows, passing -1 for both offset
        /// and limit and 1 as checkedValue. The filter is applied only if requested and one is
        /// active: withFilter true with HasFilter false sends "False".
        /// </summary>
        public async Task<SchemableRelationalOutcome?> GetCheckedLinks2Async(bool withFilter, CancellationToken cancellationToken = default)
        {
            // DataAdjuster is created in LoadAsync, so calling this before any load throws
            // NullReferenceException here.
            return await GetDataAsync(
                new[] {this.SessionData.DataAdjuster.CloseCode, "OBJECT"},
                -1,
                -1,
                withFilter && this.SessionData.HasFilter,
                1,
                cancellationToken);
        }

        /// <summary>
        /// Posts the marked rows as a JSON-serialized DataTable to "MarkRecords" and ignores the
        /// response body.
        /// </summary>
        public async Task MarkRecordsAsync(
            DataTable tableMarked,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "tableMarked", JsonConvert.SerializeObject(tableMarked) },
            };
            await GetFromService("MarkRecords", parameters, this.CacheArguments, cancellationToken);
        }

        /// <summary>
        /// Same endpoint, but marks rows by two id arrays: one to check and one to uncheck.
        /// </summary>
        public async Task MarkRecordsAsync(
            long[] checkedIds,
            long[] uncheckedIds,
            CancellationToken cancellationToken = default)
        {
            if (SessionId == null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId.ToString() },
                { "checkedIds", JsonConvert.SerializeObject(checkedIds) },
                { "uncheckedIds", JsonConvert.SerializeObject(uncheckedIds) },
            };
            await GetFromService("MarkRecords", parameters, this.CacheArguments, cancellationToken);
        }

        /// <summary>
        /// Same checked-row request as GetCheckedLinks2Async, but with null columns, so the column
        /// selection is left to the service.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> GetCheckedRecordsAsync(
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(
                null,
                -1,
                -1,
                withFilter && SessionData.HasFilter,
                1,
                cancellationToken);
        }

        /// <summary>
        /// Checked-row request that reads only the close-code column.
        /// </summary>
        public async Task<SchemableRelationalOutcome?> GetCheckedLinksAsync(
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(
                new[] {SessionData.DataAdjuster.CloseCode},
                -1,
                -1,
                withFilter && SessionData.HasFilter,
                1,
                cancellationToken);
        }

        /// <summary>
        /// Unlike most calls, this does not require a session. A null SessionId is posted as a null
        /// value, and error statuses are ignored because throwErrors is false.
        /// </summary>
        public async Task CleanAsync(CancellationToken cancellationToken = default)
        {
            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId }
            };
            await GetFromService("Clean", parameters, this.CacheArguments, cancellationToken, throwErrors: false);
        }

        /// <summary>
        /// Очистка всего кэша.
        /// </summary>
        public async Task CleanAllAsync(TimeSpan validityPeriod, CancellationToken cancellationToken = default)
        {
            // Sends the current session id, which may be null; validityPeriod is not included in
            // the request.
            var parameters = new Dictionary<string, string>()
            {
                { "sessionid", SessionId }
            };
            await GetFromService("CleanAll", parameters, this.CacheArguments, cancellationToken, throwErrors: false);
        }

        /// <summary>
        /// Reports false only when GetFromService throws ConnectionException, which it does for a
        /// non-success status. Any other exception propagates, and a blank service URL returns true
        /// without a request.
        /// </summary>
        public async Task<bool> TrySetVersionAsync(string server, string database, string version, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>()
            {
                { "server", server },
                { "database", database },
                { "version", version }
            };
            // A failed status returns false; the body is not inspected.
            try
            {
                await GetFromService("TrySetVersionAsync", parameters, this.CacheArguments, cancellationToken);
            }
            catch (ConnectionException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Completes at once without contacting the service.
        /// </summary>
        public Task CleanDbAsync(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Single transport for every operation. It merges connection identity with the call's
        /// parameters, POSTs them form-encoded to the base URL plus the method name, and returns
        /// the response body as a string. Callers deserialize that string themselves.
        /// </summary>
        private async Task<object?> GetFromService(
            string? method,
            Dictionary<string, string> parameters,
            CommandArguments? arguments,
            CancellationToken cancellationToken,
            bool throwErrors = true)
        {
            // A setting that is empty or only slashes becomes "/", which trims to empty. The
            // method then returns null, and each caller maps that to its own fallback: an
            // exception in LoadAsync, null outcomes, or -1 record ids.
            if (string.IsNullOrWhiteSpace(BaseServiceSchemaUrl.Trim('/'))) return null;

            // A new HttpClient is created and disposed for each request, so no connection state is
            // shared between calls.
            using (var httpClient = new HttpClient())
            {
                httpClient.BaseAddress = new Uri(BaseServiceSchemaUrl);

                // Without command arguments, for example before LoadAsync has set CacheArguments,
                // the request is marked "nosession". Otherwise the user name, data source type,
                // server and database identify the connection.
                var paramDict = arguments is null ? 
                    new Dictionary<string, string>() { { "nosession", "true" } } :
                    new Dictionary<string, string>() {
                        { "userName", arguments.ConnectionSettings.UserName },
                        { "dataSourceType", arguments.ConnectionSettings.DataSourceType.ToString() },
                        { "server", arguments.ConnectionSettings.Server },
                        { "database", arguments.ConnectionSettings.DataBase },
                    };


                // Caller keys are added after the connection keys, so a duplicate key makes
                // Dictionary.Add throw ArgumentException before anything is sent.
                parameters.ToList().ForEach(x => paramDict.Add(x.Key, x.Value));


                // FormUrlEncodedContent2 carries the merged string pairs as the request body.
                using (FormUrlEncodedContent2 content = new FormUrlEncodedContent2(paramDict))
                {
                    // A null method posts to the base address itself.
                    var result = await httpClient.PostAsync(method ?? "", content, cancellationToken);
                    // Non-success statuses throw only when throwErrors is true. With it false, as
                    // in the Clean calls, the error body is returned like a normal result.
                    if (!result.IsSuccessStatusCode && throwErrors)
                        throw new ConnectionException($"Service {BaseServiceSchemaUrl}{method} not success. {result.StatusCode}");


                    // The body is read as text even for an empty reply; callers check only for
                    // null, which comes from the blank-URL case.
                    string outcomeString = await result.Content.ReadAsStringAsync(cancellationToken);
                    return outcomeString;
                }

            }
        }
    }
}
