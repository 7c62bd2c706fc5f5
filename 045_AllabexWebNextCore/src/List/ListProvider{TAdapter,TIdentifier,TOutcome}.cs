using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.Error;
using Allabex.WebNext.Core.Models.List;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.SqlFilter;
using Newtonsoft.Json;
using Allabex.Webservice.Client.LongCommands;
using Microsoft.Extensions.Logging;
using Prometheus;

namespace Allabex.WebNext.Core.List
{
    using ISchemaProvider = Allabex.Core.WebNext.Models.Providers.DocumentProviders.ISchemaProvider;

    /// <summary>
    /// Per-request list of documents of one kind (adapter, identifier, outcome) over its list cache.
    /// Each call restores the list state from session storage under the client id and the list key
    /// (the cache session id), works on it, and writes changed state back under the same key; the
    /// cached summary row is kept under the key plus "-s". The cache is the one registered for the
    /// source document of the request (the "core" cache unless <see cref="SetSourceDocument"/> names
    /// another).
    /// </summary>
    public class ListProvider<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        private const string EXCEPTION_MESSAGE = "Ошибка работы со списком. Кэш недоступен или превышен период неактивности.";
        private const string EXCEPTION_RECOMMENDATION = "Откройте список заново.";

        private readonly IListCacheServiceProvider<TAdapter, TIdentifier, TOutcome> m_listCacheServiceProvider;
        private readonly Func<string, ISchemaProvider> m_schemaProviderFactory;
        private readonly ISessionStorage m_sessionStorage;
        private readonly UserSession m_userSession;
        private readonly ILogger m_logger;
        private string m_sourceDocument;
        private DocumentsListFilterObject m_filterObject;
        private IListCacheService<TAdapter, TIdentifier, TOutcome> m_listCacheService;

        public ListProvider(IUserSessionAccessor userSessionAccessor, IListCacheServiceProvider<TAdapter, TIdentifier, TOutcome> listCacheServiceProvider,
            Func<string, ISchemaProvider> schemaProviderFactory, ISessionStorage sessionStorage, ILoggerFactory loggerFactory)
        {
            m_listCacheServiceProvider = listCacheServiceProvider;
            m_schemaProviderFactory = schemaProviderFactory;
            m_sessionStorage = sessionStorage;
            m_userSession = userSessionAccessor.UserSession;
            m_sourceDocument = userSessionAccessor.SourceDocument;
            m_logger = loggerFactory.CreateLogger<ListProvider<TAdapter, TIdentifier, TOutcome>>();
        }

        private string COLUMN_CHECKED => ListUtils.COLUMN_CHECKED;

        /// <summary>
        /// The list cache of the source document; made on first use.
        /// </summary>
        protected IListCacheService<TAdapter, TIdentifier, TOutcome> ListCacheService => m_listCacheService ??= m_listCacheServiceProvider.GetCache(m_sourceDocument);

        /// <summary>
        /// Points the provider at the cache of another source of documents; takes effect only
        /// before the provider's first call.
        /// </summary>
        public void SetSourceDocument(string sourceDocument)
        {
            m_sourceDocument = sourceDocument;
        }

        /// <summary>
        /// With a key, the stored state must exist unless noCheck is set. With a null or empty
        /// key, only the connection settings of whatever state the service already holds are
        /// refreshed.
        /// </summary>
        public async Task SetSessionData(string cache = null, bool noCheck = false)
        {
            if (!string.IsNullOrEmpty(cache))
            {
                var cacheData = await m_sessionStorage.GetAsync<ListCacheSessionData>(m_userSession.ClientId, cache);
                if (cacheData is null && !noCheck)
                {
                    throw new SoftException($"Изменилось состояние кеша списка [{m_userSession.ClientId}][{cache}]. Кеш очищен, перезагружен сервер или удалены куки", EXCEPTION_RECOMMENDATION);
                }

                if (cacheData != null)
                {
                    ListCacheService.SetSessionData(cacheData);
                }
            }

            if (ListCacheService.CacheArguments?.ConnectionSettings is not null)
            {
                ListCacheService.CacheArguments.ConnectionSettings.SniffMode = m_userSession.DataCacheSniffMode;
                ListCacheService.CacheArguments.ConnectionSettings.ClientAppId = m_userSession.СlientAppId;
            }
        }

        /// <summary>
        /// Loads the list of the identifier into its cache (sorted as asked) and keeps the list
        /// state in session storage; the result carries the list key (idCache) and the counts.
        /// Null when the request was cancelled.
        /// </summary>
        public async Task<ListResult> Init(TIdentifier identifier, DocumentListSorter[] sort = null, CancellationToken cancellationToken = default,
            EventHandler<LoadingProgressEventArgs> dataLoadingProgress = null)
        {
            identifier.FilterData ??= new DocumentListFilterData();
            identifier.FilterData.ColumnChecked = !string.IsNullOrEmpty(identifier.FilterData.ColumnChecked) ? identifier.FilterData.ColumnChecked : COLUMN_CHECKED;

            DocumentSettingsOutcome settings = null;
            if (!string.IsNullOrEmpty(identifier.ObjectCode))
            {
                settings = await GetSettingsAsync(identifier.ObjectCode, cancellationToken);
                if (settings?.CloseCode != null)
                {
                    identifier.FilterData.CloseCode = settings.CloseCode.ToUpper();
                }
            }

            if (string.IsNullOrEmpty(identifier.FilterData.CloseCode))
            {
                // "LINK" is the close code whenever neither the identifier nor the settings supply one.
                identifier.FilterData.CloseCode = "LINK";
            }

            identifier.ObjectCode ??= "";

            if (sort != null && identifier.FilterData.Columns != null)
            {
                // Only columns of the list are accepted; anything but an exact "DESC" is ascending.
                var sortColumns = sort.Where(s => identifier.FilterData.Columns.Contains(s.property))
                    .Select(s => new Tuple<string, bool>(s.property, !string.Equals(s.direction, "DESC"))).ToArray();
                if (sortColumns.Any())
                {
                    identifier.FilterData.SortColumns = sortColumns;
                }
            }

            var clientId = m_userSession.ClientId;
            var arguments = m_userSession.CreateCommandArguments(identifier);
            await SetSessionData();

            if (dataLoadingProgress != null)
            {
                ListCacheService.DataLoadingProgress += dataLoadingProgress;
            }

            try
            {
                using (CoreManager.ListSessionInProgress.TrackInProgress())
                {
                    var (outcome, backgroundLoadingTask, saveTask) = await ListCacheService.LoadAsync(arguments, identifier, clientId, true, m_filterObject, cancellationToken);
                    if (backgroundLoadingTask != null)
                    {
                        await backgroundLoadingTask;
                    }

                    var sessionId = ListCacheService.SessionId;
                    // Only int, long and decimal columns and the checked column are totalled.
                    ListCacheService.SessionData.SummariesColumns = outcome.Data.Tables[0].Columns.Cast<DataColumn>()
                        .Where(c => c.DataType == typeof(int) || c.DataType == typeof(long) || c.DataType == typeof(decimal) || c.ColumnName == COLUMN_CHECKED)
                        .Select(c => c.ColumnName).ToList();

                    await m_sessionStorage.PutAsync(clientId, sessionId, ListCacheService.SessionData, cancellationToken);

                    return new ListResult
                    {
                        ListOutcome = outcome,
                        idCache = sessionId,
                        Settings = settings,
                        recordsCount = ListCacheService.SessionData.FilteredRowsCount,
                        totalCount = ListCacheService.SessionData.RowsCount,
                        filteredRowsCount = ListCacheService.SessionData.FilteredRowsCount
                    };
                }
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the list as <see cref="Init(TIdentifier, DocumentListSorter[], CancellationToken, EventHandler{LoadingProgressEventArgs})"/>
        /// does, with the client's filters (JSON array of {property, operator, value}, a "Union" one with its
        /// subFilters joined as its subFiltersUnion says, as <see cref="FilterBuilderHelper"/> reads them; joined by "or"
        /// when filtersUnion says so, else by "and") applied by the cache, and marks as checked the records
        /// named by checkedOnClient (JSON array of objects with the close code column, e.g. [{"link":"5"}]).
        /// The list's key is the cache's session id, not clientListId; addInitParams and rou go with the
        /// request, the list of one identifier takes none of them.
        /// </summary>
        public async Task<ListResult> Init(TIdentifier identifier, string clientListId, Dictionary<string, object> addInitParams, string checkedOnClient,
            string rou, string filters, string filtersUnion, DocumentListSorter[] sort, CancellationToken cancellationToken = default,
            EventHandler<LoadingProgressEventArgs> dataLoadingProgress = null)
        {
            if (!string.IsNullOrEmpty(filters))
            {
                m_filterObject = new DocumentsListFilterObject
                {
                    Filters = FilterBuilderHelper.ConvertFilters(JsonConvert.DeserializeObject<DocumentListFilterDto[]>(filters)),
                    FiltersUnion = string.Equals(filtersUnion, "or", StringComparison.OrdinalIgnoreCase) ? FilterUnion.OR : FilterUnion.AND
                };
            }

            var result = await Init(identifier, sort, cancellationToken, dataLoadingProgress);
            if (result == null || string.IsNullOrEmpty(checkedOnClient))
            {
                return result;
            }

            var closeCode = identifier.FilterData.CloseCode;
            var checkedIds = new List<long>();
            foreach (var values in JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(checkedOnClient))
            {
                var link = values.FirstOrDefault(pair => string.Equals(pair.Key, closeCode, StringComparison.OrdinalIgnoreCase)).Value;
                if (link != null)
                {
                    checkedIds.Add(await ListCacheService.GetRecordIdAsync(Convert.ToInt32(link), null, cancellationToken));
                }
            }

            await ListCacheService.MarkRecordsAsync(checkedIds.ToArray(), null, cancellationToken);
            return result;
        }

        public async Task<DocumentSettingsOutcome> GetSettingsAsync(string objCode, CancellationToken cancellationToken)
        {
            return await m_schemaProviderFactory(m_sourceDocument).GetSettingsAsync(objCode, null, true, true, cancellationToken);
        }

        /// <summary>
        /// A page of the list (from start, counted from 1) with the total count (of the filtered
        /// rows when a filter is set) and the count of checked rows.
        /// </summary>
        public async Task<DocumentListLoadResultDto> Load(string clientId, string cache, long start, int limit, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                throw new ArgumentNullException(nameof(cache));
            }

            await SetSessionData(cache);

            var outcomeData = await GetDataModel(start, limit, cancellationToken);
            var rowsCount = outcomeData.Data.Tables[0].Rows.Count;
            var totalCount = !string.IsNullOrEmpty(ListCacheService.SessionData.FilterCondition) || ListCacheService.SessionData.FilteredRowsCount > 0
                ? ListCacheService.SessionData.FilteredRowsCount
                : ListCacheService.SessionData.RowsCount;
            // A page that stops short of the total while returning fewer rows than requested is an
            // error; with limit -1 this check never fires.
            if (start + rowsCount < totalCount && rowsCount < limit)
            {
                throw new Exception("DLC->Load error. Returning less records than excpected");
            }

            cancellationToken.ThrowIfCancellationRequested();
            var summary = new Dictionary<string, dynamic>();
            var checkedOutcome = await ListCacheService.CalculateSummariesAsync(new[] { COLUMN_CHECKED }, cancellationToken);
            summary[COLUMN_CHECKED] = checkedOutcome.Data.Tables.Count > 0 && checkedOutcome.Data.Tables[0].Rows.Count > 0 ? checkedOutcome.Data.Tables[0].Rows[0][0] : 0;

            return ListUtils.GetJsonDataPage2(outcomeData.Data.Tables[0], "buffered", totalCount, summary);
        }

        public async Task<SchemableRelationalOutcome> GetData(string cache, long start = 0, int limit = -1, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                throw new SessionExpiredException("Идентификатор списка не может быть пустым", "перезайдите в режим");
            }

            await SetSessionData(cache);
            return await GetDataModel(start, limit, cancellationToken);
        }

        public async Task<SchemableRelationalOutcome> GetDataModel(long start = 0, int limit = -1, CancellationToken cancellationToken = default)
        {
            try
            {
                return await ListCacheService.GetDataAsync(start, limit, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        public async Task<DocumentListSortResultDto> Sort(string cache, DocumentListSorter[] sorters, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return new DocumentListSortResultDto { success = false };
            }

            var cacheSorters = SortUtils.ConvertRequestSortersToCacheSorters(sorters);
            await SetSessionData(cache);

            try
            {
                await ListCacheService.SortAsync(cacheSorters, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }

            await m_sessionStorage.PutAsync(m_userSession.ClientId, cache, ListCacheService.SessionData, cancellationToken);
            return new DocumentListSortResultDto { success = true };
        }

        /// <summary>
        /// Drops the list: its state in session storage and its cache. Keys longer than 36
        /// characters are ignored.
        /// </summary>
        public async Task<object> Clean(string cache)
        {
            if (string.IsNullOrEmpty(cache) || cache.Length > 36)
            {
                return null;
            }

            var clientId = m_userSession.ClientId;
            await SetSessionData(cache, true);
            await m_sessionStorage.RemoveAsync(clientId, cache);
            await CleanSummary(clientId, cache);
            await ListCacheService.CleanAsync();
            return 0;
        }

        public async Task CleanSummary(string clientId, string cache)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return;
            }

            await m_sessionStorage.RemoveAsync(clientId, cache + "-s");
        }

        public async Task<SchemableRelationalOutcome> GetDataByLinks(string cache, List<string> links, string[] columns, CancellationToken cancellationToken = default)
        {
            await SetSessionData(cache);
            var recordsIds = links.Select(int.Parse).ToArray();
            return await ListCacheService.GetDataByLinksAsync(columns, recordsIds, false, cancellationToken);
        }

        /// <summary>
        /// The records of the ids in the list whose state is held (all their columns).
        /// </summary>
        public Task<SchemableRelationalOutcome> GetData(long[] recordIds, CancellationToken cancellationToken = default)
        {
            return ListCacheService.GetDataAsync(null, recordIds, false, cancellationToken);
        }

        /// <summary>
        /// Link of the list's object, as the state of the list (loaded when none is held) keeps it; null when not known.
        /// </summary>
        public async Task<int?> GetObjectLink(string cache)
        {
            if (ListCacheService.SessionData is null)
            {
                await SetSessionData(cache);
            }
            return ListCacheService.SessionData?.DataAdjuster?.ObjectLink;
        }

        public async Task<SchemableRelationalOutcome> GetDataByIDs(string cache, long[] recordIds, string[] columns, bool withFilter = false, CancellationToken cancellationToken = default)
        {
            await SetSessionData(cache);
            try
            {
                return await ListCacheService.GetDataAsync(columns, recordIds, withFilter, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// The rows of the list under the row whose key is parentLink (the top rows when null), as
        /// filtered.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetBranch(string cache, int? parentLink, CancellationToken cancellationToken = default)
        {
            await SetSessionData(cache);
            return await ListCacheService.GetBranchAsync(null, parentLink, true, cancellationToken);
        }

        public async Task<long> GetRecordId(int? closeCodeValue, object closeCodeUniqueValue, CancellationToken cancellationToken = default)
        {
            return await ListCacheService.GetRecordIdAsync(closeCodeValue, closeCodeUniqueValue, cancellationToken);
        }

        /// <summary>
        /// Marks the records of the list as checked (checkedOnClient) and not checked
        /// (uncheckedOnClient): with yesLink the values are the records' links (close code), else
        /// their record ids.
        /// </summary>
        public async Task CheckRecords(string cache, long[] checkedOnClient, long[] uncheckedOnClient, bool yesLink = false, CancellationToken cancellationToken = default)
        {
            await SetSessionData(cache);
            try
            {
                if (yesLink)
                {
                    checkedOnClient = await RecordIdsAsync(checkedOnClient, cancellationToken);
                    uncheckedOnClient = await RecordIdsAsync(uncheckedOnClient, cancellationToken);
                }
                await ListCacheService.MarkRecordsAsync(checkedOnClient, uncheckedOnClient, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        private async Task<long[]> RecordIdsAsync(long[] links, CancellationToken cancellationToken)
        {
            if (links == null)
                return null;
            var ids = new List<long>();
            foreach (var link in links)
                ids.Add(await GetRecordId((int)link, null, cancellationToken));
            return ids.ToArray();
        }

        /// <summary>
        /// The checked records of the list (within its filter, but for dictionaries).
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckRecords(string cache, CancellationToken cancellationToken = default)
        {
            await SetSessionData(cache);
            var withFilter = !typeof(DictionaryAdapter).IsAssignableFrom(typeof(TAdapter)) && ListCacheService.SessionData.HasFilter;
            return await ListCacheService.GetCheckedRecordsAsync(withFilter, cancellationToken);
        }

        /// <summary>
        /// The links (close code) of the checked records of the list.
        /// </summary>
        public async Task<List<string>> GetCheckedLinks(string cache, CancellationToken cancellationToken = default)
        {
            var outcome = await GetCheckRecords(cache, cancellationToken);
            return outcome.Data.Tables[0].Rows.Cast<DataRow>()
                .Select(row => row[ListCacheService.SessionData.DataAdjuster.CloseCode].ToString())
                .ToList();
        }

        /// <summary>
        /// Brings the records of the open list up to date with the server: the checked records (all the
        /// list's records the identifier names when it forces the update); with a window (start, limit)
        /// the rows of that window are compared too. Gives the changed and the added rows (null when none),
        /// the ids of the deleted ones, the counts and the count of checked rows; a failed partial update is
        /// logged and gives a result without records, on which the client reloads the whole list.
        /// </summary>
        public async Task<DocumentListRefreshDto> RefreshRecords(string cache, DocumentListIdentifier identifier, long start = -1, int limit = -1, CancellationToken cancellationToken = default)
        {
            if (!identifier.ForceUpdate)
            {
                var links = string.IsNullOrEmpty(cache) ? null : await GetCheckedLinks(cache, cancellationToken);
                if (links != null && links.Count > 0) identifier.Links = links;
            }
            else
            {
                await SetSessionData(cache, false);
            }
            if (string.IsNullOrEmpty(cache) || ListCacheService.SessionData is null)
            {
                throw new SoftException("Невозможно обновить!", "Закройте список и снова откройте, если это необходимо");
            }

            try
            {
                var clientId = m_userSession.ClientId;
                var refreshed = await ListCacheService.UpdateRecordsAsync(m_userSession.DataSource, identifier, start < 0 ? null : new Tuple<long, int>(start, limit), cancellationToken);
                await m_sessionStorage.PutAsync(clientId, cache, ListCacheService.SessionData, cancellationToken);
                await CleanSummary(clientId, cache);

                var rowChanged = refreshed == null ? null : await ListCacheService.GetDataAsync(null, refreshed.Item1, cancellationToken);
                var rowAdded = refreshed == null ? null : await ListCacheService.GetDataAsync(null, refreshed.Item2, cancellationToken);
                if (rowChanged is not null && rowChanged.Data.Tables[0].Rows.Count == 0) rowChanged = null;
                if (rowAdded is not null && rowAdded.Data.Tables[0].Rows.Count == 0) rowAdded = null;

                var summary = new Dictionary<string, object>();
                var checkedOutcome = await ListCacheService.CalculateSummariesAsync(new[] { COLUMN_CHECKED }, cancellationToken);
                summary[COLUMN_CHECKED] = checkedOutcome.Data.Tables.Count > 0 && checkedOutcome.Data.Tables[0].Rows.Count > 0 ? checkedOutcome.Data.Tables[0].Rows[0][0] : 0;

                return new DocumentListRefreshDto
                {
                    records = new[] { rowChanged, rowAdded },
                    deleted = refreshed?.Item3,
                    totalCount = ListCacheService.SessionData.RowsCount,
                    recordsCount = ListCacheService.SessionData.FilteredRowsCount,
                    summary = summary
                };
            }
            catch (Exception ex)
            {
                m_logger.LogWarning(ex, "Ошибка частичного обновления. Используется полное.");
            }
            return new DocumentListRefreshDto
            {
                records = null,
                deleted = null,
                summary = null
            };
        }
    }
}
