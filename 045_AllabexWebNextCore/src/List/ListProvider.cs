/*
 * Keeps server-side cached document lists for one user session. Init builds the list identifier
 * from the schema, document settings, request filters and sorting. It then loads the data through
 * the list cache service and stores the resulting session data in session storage under the
 * returned cache id. Every later call passes that cache id to SetSessionData to restore the
 * service's state before it pages, marks (checks) records, filters, sorts, totals or cleans, and
 * calls that change the state write it back with PutAsync. Session storage also holds derived
 * entries under the same id: cache + "-s" for the cached summary row and cache + "-fI" for the
 * saved filter condition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.OutcomeFilters;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.DbClient.Command;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Exceptions;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Data.StandardSerializer;
using Allabex.WebNext.Core.Models.List;
using Allabex.WebNext.Core.Resources;
using Allabex.WebNext.Core.SignalR;
using Allabex.WebNext.Core.Utilites;
using Allabex.WebNext.Core.Utilites.Plain;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.SqlFilter;
using Allabex.Webservice.Client.LongCommands;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Prometheus;
using DictionaryAdapter_ = Allabex.Meta.DomainObjects.Adapters.DictionaryAdapter;
using TableFieldAdapter_ = Allabex.Meta.DomainObjects.Adapters.TableFieldAdapter;

namespace Allabex.WebNext.Core.List
{
    /// <summary>
    /// The type argument T is the adapter type passed to the cache service's load and update calls
    /// and to CheckedUtils. GetCheckRecords also compares it with the dictionary adapter type to
    /// decide whether checked records honour the current filter.
    /// </summary>
    public class ListProvider<T> where T : DocumentListAdapter
    {
        /// <summary>
        /// Storage keyed by client id plus a string key. Here the keys are the cache id, cache +
        /// "-s" and cache + "-fI".
        /// </summary>
        private readonly ISessionStorage m_sessionStorage;
        private readonly IHubContext<SignalRHub> m_hubcontext;
        private readonly UserSession m_userSession;
        private readonly ISchemaProvider m_schemaProvider;
        /// <summary>
        /// Holds the list state in SessionData, which is mutable and restored from storage by
        /// SetSessionData on each request. Any method reading SessionData depends on an earlier
        /// restore or load in the same instance.
        /// </summary>
        private readonly IListCacheService m_listCacheService;
        private readonly ILogger m_logger;
        /// <summary>
        /// Resolved for the session's data source. Init reads the comma-separated column list for a
        /// list code from it.
        /// </summary>
        private readonly SettingsModel m_settingsModel;

        /// <summary>
        /// Shared message pair for the SoftException that replaces most cache-service failures
        /// after the original exception is logged.
        /// </summary>
        private const string EXCEPTION_MESSAGE = "Ошибка работы со списком. Кэш недоступен или превышен период неактивности.";
        private const string EXCEPTION_RECOMMENDATION = "Откройте список заново.";

        /// <summary>
        /// The schema provider and list cache service are built by factories for the current
        /// request's source document. That makes each instance bound to that document as well as to
        /// the current user session.
        /// </summary>
        public ListProvider(IUserSessionAccessor userSessionAccessor, Func<string, ISchemaProvider> schemaProviderFactory, Func<string, IListCacheService> listCacheServiceFactory, ISessionStorage sessionStorage, ILoggerFactory loggerFactory, ModelProvider<SettingsModel> modelProviderSettings, IHubContext<SignalRHub> hubcontext)
        {
            m_sessionStorage = sessionStorage;
            m_hubcontext = hubcontext;
            m_userSession = userSessionAccessor.UserSession;
            m_schemaProvider = schemaProviderFactory(userSessionAccessor.SourceDocument);
            m_listCacheService = listCacheServiceFactory(userSessionAccessor.SourceDocument);
            m_logger = loggerFactory.CreateLogger<ListProvider<T>>();

            m_settingsModel = modelProviderSettings.ResolveModel(m_userSession.DataSource);
            COLUMN_CHECKED = ListUtils.COLUMN_CHECKED;
        }

        /// <summary>
        /// Name of the marker column, copied from ListUtils once in the constructor. It is used as
        /// the summary key for the checked count and as the default FilterData.ColumnChecked.
        /// </summary>
        private string COLUMN_CHECKED { get; set; }

        /// <summary>
        /// Restores stored ListCacheSessionData for the cache id into the cache service. With a
        /// null or empty cache nothing is loaded and only the connection settings of whatever state
        /// the service already holds are refreshed. Missing stored data raises SoftException unless
        /// noCheck is true; in that case the service keeps its current state.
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
                    m_listCacheService.SetSessionData(cacheData);
                }
            }

            // Runs on every call, so the sniff mode and client app id always come from the current
            // request's session, not from values saved with the session data.
            if (m_listCacheService.CacheArguments?.ConnectionSettings is not null)
            {
                m_listCacheService.CacheArguments.ConnectionSettings.SniffMode = m_userSession.DataCacheSniffMode;
                m_listCacheService.CacheArguments.ConnectionSettings.ClientAppId = m_userSession.СlientAppId;
            }
        }

        /// <summary>
        /// Partial refresh of a loaded list. It asks the cache service for changed, added and
        /// deleted records and returns them with fresh counts and the summary. On any failure after
        /// the state check it returns a DTO with null records, deleted ids and summary instead of
        /// throwing.
        /// </summary>
        public async Task<DocumentListRefreshDto> RefreshRecords(string cache, DocumentListIdentifier identifier, long start = -1, int limit = -1, CancellationToken cancellationToken = default)
        {
            string clientId = m_userSession.ClientId;

            // GetCheckedLinks(cache) also restores the session data through SetSessionData, so
            // both branches end with the cache's state loaded. Only a non-empty checked-link list
            // replaces identifier.Links.
            if (!identifier.ForceUpdate)
            {
                var links = await GetCheckedLinks(cache, cancellationToken);
                if (links != null && links.Count > 0) identifier.Links = links;
            }
            else
            {
                await SetSessionData(cache, false);
            }
            // Reached only when no state is held, for example when cache is empty and the service
            // has no earlier state.
            if (m_listCacheService.SessionData is null)
            {
                throw new SoftException("Невозможно обновить!", "Закройте список и снова откройте, если это необходимо");
            }

            try
            {
                // start and limit travel as one tuple; the -1 defaults are passed unchanged. From
                // its use below, Item1 holds changed record ids, Item2 added ids and Item3 deleted
                // ids.
                var refreshed = await m_listCacheService.UpdateRecordsAsync<T>(m_userSession.ConnectionSettings, identifier, new Tuple<long, int>(start, limit), cancellationToken);
                // The updated state is stored before the cached summary is dropped. GetSummary
                // below then finds no "-s" entry and recomputes the summary from the refreshed
                // data.
                await m_sessionStorage.PutAsync(clientId, cache, m_listCacheService.SessionData, cancellationToken);
                await CleanSummary(clientId, cache);

                var rowChanged = refreshed == null ? null : await m_listCacheService.GetDataAsync(null, refreshed.Item1, cancellationToken);
                var rowAdded = refreshed == null ? null : await m_listCacheService.GetDataAsync(null, refreshed.Item2, cancellationToken);
                // An empty result table is turned into null, so the records array holds null for
                // "nothing changed" or "nothing added" rather than an empty table.
                if (rowChanged is not null)
                {
                    rowChanged = rowChanged.Data.Tables[0].Rows.Count == 0 ? null : rowChanged;
                }
                if (rowAdded is not null)
                {
                    rowAdded = rowAdded.Data.Tables[0].Rows.Count == 0 ? null : rowAdded;
                }

                var summary = await GetSummary(clientId, cache, cancellationToken);

                return new DocumentListRefreshDto
                {
                    records = new[] { rowChanged, rowAdded },
                    deleted = refreshed?.Item3,
                    totalCount = m_listCacheService.SessionData.RowsCount,
                    recordsCount = m_listCacheService.SessionData.FilteredRowsCount,
                    summary = summary
                };
            }
            catch (Exception ex)
            {
                // The fallback DTO leaves totalCount and recordsCount at their defaults, so
                // callers must treat null records as "no partial result".
                m_logger.LogWarning(ex, "Ошибка частичного обновления. Используется полное.");
            }
            return new DocumentListRefreshDto
            {
                records = null,
                deleted = null,
                summary = null
            };
        }

        /// <summary>
        /// Opens a list. It completes the identifier (columns, close codes, no-cache and default
        /// sort columns, search-filter flag, filters and sort), loads the data into the cache,
        /// applies checked records, filtering and sorting, and stores the session data under the
        /// new session id. It returns null if the operation is cancelled.
        /// </summary>
        public async Task<ListResult> Init(
            DocumentListIdentifier identifier, 
            string clientListId,
            Dictionary<string, object> addInitParams = null,
            string checkedJson = null,
            ReportObjectUser rou = null,
            Dictionary<string, DocumentListFilterDto> filters = null,
            string filtersUnion = null,
            DocumentListSorter[] sort = null,
            CancellationToken cancellationToken = default,
            EventHandler<LoadingProgressEventArgs> dataLoadingProgress = null,
            bool awaitNoCache = true)
        {
            DocumentListSchemaOutcome schemaOutcome = null;
            // The schema is fetched only when the caller gave no columns and an object code
            // exists. Otherwise schemaOutcome stays null and SchemaList in the result is null.
            if (identifier.FilterData.Columns == null || identifier.FilterData.Columns.Length == 0)
            {
                if (!string.IsNullOrEmpty(identifier.ObjectCode))
                {
                    schemaOutcome = await m_schemaProvider.GetListSchemaAsync(identifier.ObjectCode, identifier.FilterData.DocCode, identifier.LinkVar.ToString(), null, true, true, cancellationToken);
                }
                if (schemaOutcome is not null)
                {
                    if (!string.IsNullOrEmpty(identifier.ListCode))
                    {
                        // The setting is a comma-separated column list. For "A,B", columns becomes
                        // ["A","B"], and schema entries whose column name is neither A, B nor the
                        // checked column are removed.
                        var settingsValue = await m_settingsModel.GetValueAsync(identifier.ObjectCode, identifier.ListCode, TimeSpan.FromSeconds(StaticCache.SchemaMemoryExpiredSec), cancellationToken);
                        var columns = settingsValue.Split(',');

                        // ToList copies the names before Where runs, so removing entries from
                        // ControlSchemas in the loop does not change the sequence being
                        // enumerated. Removal uses the column name as the dictionary key.
                        var remove = schemaOutcome.ControlSchemas.Select(x => x.Value.ColumnName).ToList().Where(c => !columns.Contains(c) && !string.Equals(c, ListUtils.COLUMN_CHECKED));
                        foreach (var c in remove)
                            schemaOutcome.ControlSchemas.Remove(c);

                        // The identifier takes the setting's list as given, even names that had no
                        // schema entry.
                        identifier.FilterData.Columns = columns;
                    }
                    else
                    {
                        // Without a list code every schema column is requested.
                        identifier.FilterData.Columns = schemaOutcome.ControlSchemas.Select(x => x.Value.ColumnName).ToArray();
                    }
                }
            }

            if (addInitParams != null)
            {
                identifier.Initialize(addInitParams);
            }

            // Expected to be a JSON array of objects, one per record to mark. It is applied after
            // loading through the private CheckRecords.
            var checkedRecords = checkedJson != null 
                ? JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(checkedJson)
                : null;

            identifier.FilterData ??= new DocumentListFilterData();
            
            // A caller-supplied checked column name wins; otherwise the default marker column is
            // used.
            identifier.FilterData.ColumnChecked = !string.IsNullOrEmpty(identifier.FilterData.ColumnChecked) ? identifier.FilterData.ColumnChecked : this.COLUMN_CHECKED;

            var clientId = m_userSession.ClientId;

            DocumentSettingsOutcome settings = null;
            if (!string.IsNullOrEmpty(identifier.ObjectCode))
            {
                // Settings are fetched only for a non-empty object code. Every settings-driven
                // step below is skipped when settings is null.
                settings = await GetSettingsAsync(identifier.ObjectCode, cancellationToken);
            }

            if (settings != null)
            {
                if (settings.CloseCode != null)
                {
                    // Close codes are stored upper-cased in the filter data.
                    identifier.FilterData.CloseCode = settings.CloseCode.ToUpper();
                }
                if (settings.CloseCodeUnique != null)
                {
                    identifier.FilterData.CloseCodeUnique = settings.CloseCodeUnique.ToUpper();
                }

                // RelKey is filled only when a parent relation is set and no key was given. It
                // takes the close code as written in settings, not the upper-cased copy.
                if (!string.IsNullOrEmpty(identifier.RelUp) && string.IsNullOrEmpty(identifier.RelKey))
                {
                    identifier.RelKey = settings.CloseCode;
                }

                // The nocache_fields attribute is split on commas with empty entries dropped; each
                // name is trimmed and case-fixed, then appended to any existing no-cache columns
                // without duplicates.
                if (settings.DocumentAttributes?.ContainsKey("nocache_fields") == true)
                {
                    var ls = identifier.FilterData.NoCacheColumns?.ToList() ?? new List<string>();
                    var nocacheFields = settings.DocumentAttributes["nocache_fields"]?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    if (nocacheFields != null && nocacheFields.Length > 0)
                    {
                        foreach (var c in nocacheFields.Select(column => ColumnNameFixer.FixColumnNameCase(column.Trim())).Where(c => !ls.Contains(c)))
                            ls.Add(c);
                    }

                    identifier.FilterData.NoCacheColumns = ls.ToArray();
                }

                if (settings.DocumentAttributes?.ContainsKey("orderby_fields") == true)
                {
                    // The orderby_fields attribute holds items like "column [direction]". For
                    // "NAME desc,DATE" the result is (NAME,false) then (DATE,true), after case
                    // fixing of the names. Only an exact lower-case "desc" gives descending, and a
                    // column already in the list keeps its existing entry.
                    var cc = identifier.FilterData.DefaultSortColumns?.ToList() ?? new List<Tuple<string, bool>>();
                    var orderByFields = settings.DocumentAttributes["orderby_fields"]?.Split(new[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries);

                    if (orderByFields is not null && orderByFields.Length > 0)
                    {
                        foreach (string item in orderByFields)
                        {
                            string columnName;
                            string direction;
                            string[] components = item.Split(' ', StringSplitOptions.RemoveEmptyEntries);

                            columnName = ColumnNameFixer.FixColumnNameCase(components[0]);
                            direction = components.Length > 1 ? components[1] : null;

                            if (!cc.Contains(t => t.Item1 == columnName))
                                cc.Add(Tuple.Create(columnName, direction == null || !direction.Equals("desc")));
                        }
                    }
                    identifier.FilterData.DefaultSortColumns = cc.ToArray();
                }
            }

            // Falls back to "LINK" when neither the caller nor the settings supplied a close code.
            if (string.IsNullOrEmpty(identifier.FilterData.CloseCode))
            {
                identifier.FilterData.CloseCode = "LINK";
            }

            // A missing object code becomes an empty string for the calls below.
            if (identifier.ObjectCode == null)
            {
                identifier.ObjectCode = "";
            }

            // Computed before ApplyServerFilters because that call takes the identifier by ref and
            // may replace it. The flag therefore reflects the identifier as the caller passed it.
            bool withObjectParams = identifier is DictionaryIdentifier dictionaryIdentifier && dictionaryIdentifier.MaketParams != null;
            ServerFilters.ApplyServerFilters(m_userSession, ref identifier, rou);

            // The search-filter flag is resolved only when no report object is given.
            if (rou == null)
            {
                bool useSearchFilterResolved = false;
                if (settings != null && !identifier.UseSearchFilter)
                {
                    if (!string.IsNullOrEmpty(settings.MaketCode) ||
                        !string.IsNullOrEmpty(settings.SearchFilter))
                    {
                        // Settings decide UseSearchFilter only for a list opened without link
                        // variable or link filter, with map fields or no object parameters, and
                        // with neither links nor values unless the search filter is explicitly
                        // shown. USE_SEARCH_FILTER equal to "1", in any case, turns it on.
                        if (identifier.LinkVar is null && identifier.LinkFilter is null &&
                            (!string.IsNullOrEmpty(identifier.FilterData.MapFields) ||
                             identifier.ObjectParameters == null || identifier.ObjectParameters.IsEmpty) &&
                            (identifier.Links == null && identifier.Values == null ||
                             identifier.ShowSearchFilter))
                        {
                            identifier.UseSearchFilter =
                                settings.Properties["USE_SEARCH_FILTER"].Equals("1",
                                    StringComparison.InvariantCultureIgnoreCase);
                            useSearchFilterResolved = true;
                        }
                    }
                }

                // Otherwise a requested search filter that is not yet applied is turned off when
                // the list already has a link filter, object parameters, links or values. A
                // dictionary identifier that came with maket parameters keeps it on.
                if (!useSearchFilterResolved && !identifier.ApplySearchFilter && identifier.UseSearchFilter)
                {
                    if (identifier.LinkFilter is not null ||
                        identifier.ObjectParameters != null ||
                        identifier.Links != null ||
                        identifier.Values != null)
                    {
                        if (!withObjectParams)
                            identifier.UseSearchFilter = false;
                    }
                }
            }

            if (identifier.FilterData == null)
            {
                identifier.FilterData = new DocumentListFilterData();
            }

            // Saved before SetFilter appends the request's filter columns. After loading, the
            // condition is stored under sessionId + "-fI" with the columns as they were before
            // that append.
            var filterContitionBackup = identifier.FilterData.FilterCondition;
            var filterColumnsBackup = identifier.FilterData.FilterColumns;
            DocumentsListFilterObject documentFilterObject = null;
            if (filters?.Count > 0)
            {
                // SetFilter also extends identifier.FilterData.FilterColumns, which the command
                // arguments below include.
                documentFilterObject = SetFilter(identifier, filters, filtersUnion);
            }
            if (sort != null)
            {
                // Only sorters naming a requested column are kept, and any direction other than
                // exact "DESC" is ascending. For columns [A,B] and sorters (A,"DESC"), (Z,"ASC"),
                // SortColumns becomes [(A,false)]. If none match, any earlier SortColumns stay.
                var sortColumns = sort.Where(listSorter => identifier.FilterData.Columns.Contains(listSorter.property))
                    .Select(listSorter => new Tuple<string, bool>(listSorter.property, !string.Equals(listSorter.direction, "DESC"))).ToArray();
                if (sortColumns.Any())
                {
                    identifier.FilterData.SortColumns = sortColumns;
                }
            }

            // The command arguments are built from the identifier as completed above, so every
            // change to it has to happen before this line.
            var arg = CoreManager.CreateCommandArguments(m_userSession, identifier);
            // Called without a cache id, so it loads no stored state and only refreshes the
            // connection settings on the service's current state.
            await SetSessionData();

            DocumentListOutcome tmpOutcome;

            if (dataLoadingProgress != null)
            {
                // The handler is added to the service's event, so progress reports from the load
                // below reach the caller.
                m_listCacheService.DataLoadingProgress += dataLoadingProgress;
            }

            m_listCacheService.SessionData.UseDeferredProcessing = false;
            var cacheSettings = m_listCacheService.Settings;

            try
            {
                using (CoreManager.ListSessionInProgress.TrackInProgress())
                {
                    // The tracking scope marks a list load in progress until it is disposed.
                    // No-cache columns are awaited during the load when awaitNoCache is true or
                    // the cache settings keep data in session; otherwise they may come back as a
                    // separate background task.
                    var (outcome, backgroundLoadingTask, _) = await m_listCacheService.LoadAsync<T>(arg, identifier, clientId, awaitNoCache || (cacheSettings != null && cacheSettings.DataInSession), documentFilterObject, cancellationToken);
                    tmpOutcome = outcome;
                    // The service's session id becomes the cache id returned as idCache and the
                    // key every later call uses.
                    var sessionId = m_listCacheService.SessionId;

                    if (!string.IsNullOrEmpty(filterContitionBackup))
                    {
                        await m_sessionStorage.PutAsync(clientId, sessionId + "-fI",
                            new Dictionary<string, string[]>{{ filterContitionBackup, filterColumnsBackup }},
                            cancellationToken);
                    }

                    // Columns eligible for summaries are the int, long and decimal columns plus
                    // the checked column. Other numeric types such as double are left out.
                    m_listCacheService.SessionData.SummariesColumns = tmpOutcome.Data.Tables[0].Columns.Cast<DataColumn>()
                        .Where(c => c.DataType == typeof(int) || c.DataType == typeof(long) || c.DataType == typeof(decimal) || c.ColumnName == COLUMN_CHECKED).Select(t => t.ColumnName).ToList();

                    // Runs after SummariesColumns is set, because CheckRecordsFinish reads it.
                    if (checkedRecords != null)
                    {
                        await CheckRecords(clientId, checkedRecords, cancellationToken: cancellationToken);
                    }

                    // Filtering and sorting run only when the request had filters or SortColumns
                    // is non-empty. The sort may come from the request or be set earlier in
                    // FilterData.
                    if (filters?.Count > 0 || identifier.FilterData.SortColumns?.Length > 0)
                    {
                        await m_listCacheService.FilterAndSortAsync(identifier.FilterData.FilterCondition, documentFilterObject?.Filters?.Select(f => f.Property), identifier.FilterData.FilterColumns, identifier.FilterData.SortColumns, cancellationToken);
                    }
                    // GetObjectLink reads ObjectLink from here later; it is null when no settings
                    // were loaded.
                    m_listCacheService.SessionData.DataAdjuster.ObjectCode = identifier.ObjectCode;
                    m_listCacheService.SessionData.DataAdjuster.ObjectLink = settings?.ObjectLink;

                    // Stored under the new session id so later calls can restore this state with
                    // SetSessionData.
                    await m_sessionStorage.PutAsync(clientId, sessionId, m_listCacheService.SessionData, cancellationToken);

                    bool hasNoCacheColumnsLoadTask = false;

                    // With a client list id, the load returns at once and a continuation later
                    // saves the no-cache values, stores the session data again and reports
                    // completion through SignalR. hasNoCacheColumnsLoadTask tells the client to
                    // wait for that report. Without a client list id the background task is
                    // awaited here.
                    if (backgroundLoadingTask is not null)
                    {
                        if (clientListId != null)
                        {
                            hasNoCacheColumnsLoadTask = true;
                            var taskClientProgressSession = new NoCacheColumnsLoadStateProgressSession(clientId, m_sessionStorage);
                            // The object code is passed as the continuation state and appears in
                            // the error log as {Code}. The continuation's own Task is discarded,
                            // so its failures surface only through that log.
                            _ = backgroundLoadingTask.ContinueWith(async (Task<DocumentListOutcome> t, object s) =>
                            {
                                if (t.IsCompletedSuccessfully)
                                {
                                    await m_listCacheService.SaveNonCachedDescAsync(t.Result);
                                    await m_sessionStorage.PutAsync(clientId, sessionId, m_listCacheService.SessionData, cancellationToken);

                                    await taskClientProgressSession.SendTaskFinishState(m_hubcontext, clientListId);
                                }
                                else if (t.IsFaulted)
                                {
                                    m_logger.LogError(t.Exception, "Nocache: {Code}", s);
                                }
                            }, identifier.ObjectCode, cancellationToken);
                        }
                        else
                        {
                            await backgroundLoadingTask;
                        }
                    }

                    return new ListResult
                    {
                        ListOutcome = tmpOutcome,
                        idCache = sessionId,
                        Settings = settings,
                        SchemaList = schemaOutcome,
                        recordsCount = m_listCacheService.SessionData.FilteredRowsCount,
                        totalCount = m_listCacheService.SessionData.RowsCount,
                        hasNoCacheColumnsLoadTask = hasNoCacheColumnsLoadTask
                    };
                }
            }
            catch (TimeoutDbCommandException)
            {
                // A cache-load timeout becomes a SoftException whose help link names the timeout
                // topic.
                throw new SoftException("Истекло время ожидания, данные не получены.\nВозможно, сервер перегружен или данных очень много.", "Уменьшите период отображения документов или обратитесь к администратору для увеличения времени ожидания.")
                {
                    HelpLink = "ErrorTimeoutServerCache"
                };
            }
            catch (OperationCanceledException)
            {
                // Cancellation is not rethrown: Init returns null, and callers must handle a null
                // result.
                return null;
            }
        }

        /// <summary>
        /// Reads the document settings for an object code through the schema provider.
        /// </summary>
        public async Task<DocumentSettingsOutcome> GetSettingsAsync(string objCode, CancellationToken cancellationToken)
        {
            return await m_schemaProvider.GetSettingsAsync(objCode, null, true, true, cancellationToken);
        }

        /// <summary>
        /// Returns one page of cached rows as the JSON page DTO, with the total count and a summary
        /// that always contains the checked count.
        /// </summary>
        public async Task<DocumentListLoadResultDto> Load(string clientId, string cache, long start, int limit, bool checkedSumm = false, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                throw new ArgumentNullException(nameof(cache));
            }

            // Without cache state stored for this id, this throws SoftException.
            await SetSessionData(cache);

            var outcomeData = await GetDataModel(start, limit, cancellationToken);
            if(outcomeData == null)
            {
                throw new Exception("DLC->Load error. Not found user table");
            }

            var rowsCount = outcomeData.Data.Tables[0].Rows.Count;
            // The filtered count is used when a filter condition exists or the filtered count is
            // positive. With no filter, a filtered count of 0 and 500 rows, totalCount is 500.
            var totalCount = !string.IsNullOrEmpty(m_listCacheService.SessionData.FilterCondition) || m_listCacheService.SessionData.FilteredRowsCount > 0
                ? m_listCacheService.SessionData.FilteredRowsCount
                : m_listCacheService.SessionData.RowsCount;
            // A short page is accepted only at the end of the data. With start 100, limit 50,
            // totalCount 200 and 30 rows returned, 130 < 200 and 30 < 50, so it throws. With limit
            // -1 the check never fires.
            if (start + rowsCount < totalCount && rowsCount < limit)
            {
                throw new Exception("DLC->Load error. Returning less records than excpected");
            }

            cancellationToken.ThrowIfCancellationRequested();
            // The full summary is read only when checkedSumm is true. The checked-column entry is
            // computed separately whenever it is missing, and falls back to 0 when the result has
            // no rows.
            var summary = checkedSumm ? await GetSummary(clientId, cache, cancellationToken) : new Dictionary<string, dynamic>();
            if (!summary.ContainsKey(COLUMN_CHECKED))
            {
                var checkedOutcome = await m_listCacheService.CalculateSummariesAsync(new[] {COLUMN_CHECKED}, cancellationToken);
                summary[COLUMN_CHECKED] =
                    checkedOutcome.Data.Tables.Count > 0 && checkedOutcome.Data.Tables[0].Rows.Count > 0 ?
                        checkedOutcome.Data.Tables[0].Rows[0][0] :
                        0;
            }
            cancellationToken.ThrowIfCancellationRequested();

            return outcomeData.Data.Tables[0].GetJsonDataPage2("buffered", totalCount, summary);
        }
        
        /// <summary>
        /// Returns the rows for no-cache columns as a list of dictionaries keyed by column name. By
        /// default it covers every column of the no-cache schema; a null or empty cache returns
        /// null.
        /// </summary>
        public async Task<List<Dictionary<string, object>>> LoadNoCache(string cache, long start = 0, int limit = -1, string[] columns = null, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }

            await SetSessionData(cache);

            if (m_listCacheService.SessionData.TableSchemaNoCache?.Columns != null && columns == null)
            {
                columns = m_listCacheService.SessionData.TableSchemaNoCache.Columns
                    .Select(col => col.Key)
                    .ToArray();
            }

            // start is shifted up by one before the call, so 0 becomes 1. The guard skips the
            // shift at the top of the long range to avoid overflow.
            if (start < long.MaxValue - 1) start++;
            try
            {
                var outcomeData = await m_listCacheService.GetDataAsync(columns, start, limit, true, null, cancellationToken);
                var dataTable = outcomeData.Data.Tables[0];

                return dataTable.AsEnumerable()
                    .Select(row => dataTable.Columns
                        .Cast<DataColumn>()
                        .ToDictionary(
                            column => column.ColumnName,
                            column => row[column] is DateTime time ? time : row[column]))
                    .ToList();
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Returns the summary cached under cache + "-s", or computes it with SummaryRow and stores
        /// it under the service's session id + "-s". Returns null for an empty cache. Any
        /// CleanSummary call forces the next call here to recompute.
        /// </summary>
        private async Task<Dictionary<string, dynamic>> GetSummary(string clientId, string cache, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }

            var summary = await m_sessionStorage.GetAsync<Dictionary<string, dynamic>>(clientId, cache + "-s", cancellationToken);
            if (summary != null)
            {
                return summary;
            }

            summary = await SummaryRow(cancellationToken);
            await m_sessionStorage.PutAsync(clientId, m_listCacheService.SessionId + "-s", summary, cancellationToken);
            return summary;
        }

        /// <summary>
        /// Restores the list state, then asks for the branch under linkSelf, honouring the list's
        /// filter when one is set.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetBranch(string cache, int? linkSelf, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }

            await SetSessionData(cache);
            return await m_listCacheService.GetBranchAsync(null, linkSelf, m_listCacheService.SessionData.HasFilter, cancellationToken);
        }

        /// <summary>
        /// An empty id raises SessionExpiredException here, where most other readers return null.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetData(string cache, long start = 0, int limit = -1, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                throw new SessionExpiredException("Идентификатор списка не может быть пустым", "перезайдите в режим");
            }

            await SetSessionData(cache);
            return await GetDataModel(start, limit, cancellationToken);
        }
        /// <summary>
        /// Uses whatever state the service already holds and does not restore by cache id, so a
        /// load or SetSessionData must come first in the same instance.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetData(long[] recordIds, CancellationToken cancellationToken)
        {
            try
            {
                return await m_listCacheService.GetDataAsync(null, recordIds, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Reads a page from the service's current state. Any failure is logged and replaced with
        /// the shared SoftException; Load and GetData both rely on this.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataModel(long start = 0, int limit = -1, CancellationToken cancellationToken = default)
        {
            try
            {
                return await m_listCacheService.GetDataAsync(start, limit, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Shared tail of record marking. It applies an optional marker operation to recId, drops
        /// the cached summary, and returns the checked count, plus full checked and overall
        /// summaries when requested.
        /// </summary>
        private async Task<DocumentListCheckRecordsResultDto> CheckRecordsFinish(string clientId, bool checkedSum = true, string markerType = null, long recId = 1, CancellationToken cancellationToken = default)
        {
            if (markerType is not null)
            {
                try
                {
                    // A marker failure is logged and the method returns null, so callers get null
                    // instead of an exception.
                    await m_listCacheService.MarkRecordsAsync(recId, markerType.ConvertToCheckingMode(), cancellationToken);
                }
                catch (Exception ex)
                {
                    m_logger.LogError(ex, ex.Message);
                    return null;
                }
            }

            var cache = m_listCacheService.SessionId;
            await CleanSummary(clientId, cache);

            // Starts with the checked key set to null, which stays null when the count query below
            // returns no rows.
            var summary = new Dictionary<string, dynamic>{{ COLUMN_CHECKED, null }};

            // The full path needs checkedSum and at least one summary column. It adds the checked
            // column if absent, then computes the checked-record summary (honouring the filter)
            // and the summary over all rows; the all-rows summary is returned, not cached.
            if (checkedSum && m_listCacheService.SessionData.SummariesColumns.Count > 0)
            {
                if (!m_listCacheService.SessionData.SummariesColumns.Contains(COLUMN_CHECKED))
                {
                    m_listCacheService.SessionData.SummariesColumns.Add(COLUMN_CHECKED);
                }
                summary = await SummaryCheckedRow(m_listCacheService.SessionData.HasFilter, cancellationToken);
                var summaryAll = await SummaryRow(cancellationToken);

                return new DocumentListCheckRecordsResultDto
                {
                    markerType = markerType,
                    checkedOnServer = summary[COLUMN_CHECKED],
                    columnCheckedOrder = m_listCacheService.SessionData.ColumnCheckedOrder,
                    summaryDataChecked = summary,
                    summaryDataCheckedAll = summaryAll
                };
            }

            // Otherwise only the checked count is computed, and summaryDataChecked is returned
            // empty.
            var checkedOutcome = await m_listCacheService.CalculateSummariesAsync(new[] {COLUMN_CHECKED}, cancellationToken);
            if (checkedOutcome.Data.Tables.Count > 0 && checkedOutcome.Data.Tables[0].Rows.Count > 0)
            {
                summary[COLUMN_CHECKED] = checkedOutcome.Data.Tables[0].Rows[0][0];
            }

            return new DocumentListCheckRecordsResultDto
            {
                markerType = markerType,
                checkedOnServer = summary[COLUMN_CHECKED],
                columnCheckedOrder = m_listCacheService.SessionData.ColumnCheckedOrder,
                summaryDataChecked = new Dictionary<string, dynamic> { }
            };
        }

        /// <summary>
        /// Marks records by id from the client. When markerType is given, the id arrays are ignored
        /// and the marker operation is applied to recId instead. A null or empty cache returns
        /// null.
        /// </summary>
        public async Task<DocumentListCheckRecordsResultDto> CheckRecords(string cache, long[] checkedOnClient, long[] uncheckedOnClient, long recId = -1, string markerType = null, bool checkedSum = true, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }
           
            await SetSessionData(cache);

            if (markerType != null)
            {
                return await CheckRecordsFinish(m_userSession.ClientId, checkedSum, markerType, recId, cancellationToken);
            }

            try
            {
                await m_listCacheService.MarkRecordsAsync(checkedOnClient, uncheckedOnClient, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }

            return await CheckRecordsFinish(m_userSession.ClientId, checkedSum, markerType, recId, cancellationToken);
        }

        /// <summary>
        /// Marks records from full key/value records (Init's checkedJson). It builds a table from
        /// the marked-table schema, fills one row per record and passes the table to the cache
        /// service.
        /// </summary>
        private async Task CheckRecords(string clientId, List<Dictionary<string, object>> markeds, long recId = -1, string markerType = null, bool checkedSum = true, CancellationToken cancellationToken = default)
        {
            if (markeds is null || markeds.Count == 0)
            {
                return;
            }
            var tableMarked = m_listCacheService.SessionData.TableSchemaMarked.CreateDataTableBySchema();
            try
            {
                var cc = m_listCacheService.SessionData.DataAdjuster.CloseCode;
                var ccu = m_listCacheService.SessionData.DataAdjuster.CloseCodeUnique;

                // Extra columns, typed long, come only from the first record's keys. A key found
                // only in a later record has no column, so the assignment below fails and the
                // whole call ends in SoftException.
                foreach (var key in markeds[0].Keys.Where(key => !string.Equals(key, cc) && !string.Equals(key, ccu) && !string.Equals(key, "__CLOSE_CODE", StringComparison.InvariantCultureIgnoreCase)).Where(key => !tableMarked.Columns.Contains(key)))
                {
                    tableMarked.Columns.Add(key, typeof(long));
                }

                foreach (var marked in markeds)
                {
                    var row = tableMarked.NewRow();
                    // The close-code value comes from the record's close-code key but is
                    // overridden by a non-null "__CLOSE_CODE". For {LINK:5, __CLOSE_CODE:7} with
                    // close code LINK, the row gets 7.
                    if (marked.TryGetValue(cc, out var value))
                    {
                        row[cc] = value;
                    }
                    if (marked.ContainsKey("__CLOSE_CODE") && marked["__CLOSE_CODE"] is not null)
                    {
                        row[cc] = marked["__CLOSE_CODE"];
                    }
                    if (!string.IsNullOrEmpty(ccu) && marked.ContainsKey(ccu) && marked[ccu] is not null)
                    {
                        row[ccu] = marked[ccu];
                    }
                    foreach (var key in marked.Keys.Where(key => !string.Equals(key, cc) && !string.Equals(key, ccu) && !string.Equals(key, "__CLOSE_CODE", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        row[key] = marked[key];
                    }
                    // Records without their own checked value are marked with 1.
                    row[m_listCacheService.SessionData.ColumnChecked] = marked.TryGetValue(COLUMN_CHECKED, out var val) ? val : 1;
                    tableMarked.Rows.Add(row);
                }
                // Rows are accepted before marking, so the table reaches the service with every
                // row unchanged.
                tableMarked.AcceptChanges();
                if (markerType == null)
                {
                    await m_listCacheService.MarkRecordsAsync(tableMarked, cancellationToken);
                }

                await CheckRecordsFinish(clientId, checkedSum, markerType, recId, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Restores the list state and returns its checked records. The filter is applied unless T
        /// is the dictionary adapter type; an empty cache returns null.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckRecords(string cache, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }
            await SetSessionData(cache);
            var withFilter = typeof(T) != typeof(DictionaryAdapter_) && m_listCacheService.SessionData.HasFilter;

            return await m_listCacheService.GetCheckedRecordsAsync(withFilter, cancellationToken);
        }

        public async Task<string> GetActiveLink(string cache, long recId, string clCode, CancellationToken cancellationToken = default)
        {
            // The state for cache is loaded first, so the fallback reads the close code of that
            // list.
            await SetSessionData(cache);
            // An empty clCode falls back to the list's close code.
            clCode = string.IsNullOrEmpty(clCode) ? m_listCacheService.SessionData.DataAdjuster.CloseCode : clCode;
            return await GetDataByID(cache, recId, clCode, cancellationToken);
        }

        /// <summary>
        /// Returns, as strings, the close-code values of a page of rows read with the same start
        /// and limit semantics as the other page reads.
        /// </summary>
        public async Task<List<string>> GetCheckedLinks(string cache, long start, int limit, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }
            await SetSessionData(cache);

            try
            {
                var result = await m_listCacheService.GetDataAsync(null, start, limit, false, 1, cancellationToken);

                return result.Data.Tables[0]
                    .Rows.Cast<DataRow>()
                    .Select(row => row[m_listCacheService.SessionData.DataAdjuster.CloseCode].ToString())
                    .ToList();
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Close-code values of every checked record, honouring the list filter. It needs the state
        /// restored first.
        /// </summary>
        private async Task<List<string>> GetCheckedLinks(CancellationToken cancellationToken)
        {
            SchemableRelationalOutcome result = await m_listCacheService.GetCheckedRecordsAsync(m_listCacheService.SessionData.HasFilter, cancellationToken);

            return result.Data.Tables[0]
                .Rows.Cast<DataRow>()
                .Select(row => row[m_listCacheService.SessionData.DataAdjuster.CloseCode].ToString())
                .ToList();
        }

        /// <summary>
        /// Restores the list state and returns the close-code values of its checked records;
        /// RefreshRecords uses it to carry the checks into an update. An empty cache returns null.
        /// </summary>
        public async Task<List<string>> GetCheckedLinks(string cache, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }
            await SetSessionData(cache);

            return await GetCheckedLinks(cancellationToken);
        }

        /// <summary>
        /// Returns checked values as string arrays. With allLinks switched on it takes all rows;
        /// otherwise only the checked ones. If that yields no rows and recId is non-negative, the
        /// single record recId is used. A missing clCode is filled into addParams itself.
        /// </summary>
        public async Task<List<string[]>> GetCheckedValues(string cache, CheckedOptions addParams, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                throw new ArgumentNullException(nameof(cache));
            }
            await SetSessionData(cache);

            try
            {
                SchemableRelationalOutcome outcome = Utils.IsOn(addParams.allLinks) ? await GetData(cache, 0, -1, cancellationToken) : await m_listCacheService.GetCheckedRecordsAsync(m_listCacheService.SessionData.HasFilter, cancellationToken);
                if (outcome.Data.Tables[0].Rows.Count == 0 && addParams.recId >= 0)
                {
                    outcome = await m_listCacheService.GetDataAsync(null, new[] { addParams.recId }, cancellationToken);
                }

                if(string.IsNullOrEmpty(addParams.clCode))
                {
                    addParams.clCode = m_listCacheService.SessionData.DataAdjuster.CloseCode;
                }

                // State is already loaded here, so GetObjectLink does not restore it again.
                return CheckedUtils<T>.OutcomeToValues(outcome,
                    addParams, await GetObjectLink(cache), cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Totals over the list grouped by the given columns. A null or empty cache returns null.
        /// </summary>
        public async Task<SchemableRelationalOutcome> Summator(string cache, Dictionary<string, bool> groupingColumns, string[] sumColumns, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }

            await SetSessionData(cache);
            // PREFIX_COL_SUM is static, so this assignment holds for every later use of
            // SummaryBuilder in the process, not only this call.
            SummaryBuilder.PREFIX_COL_SUM = "";

            return await m_listCacheService.CalculateTotalsAsync(groupingColumns, sumColumns, cancellationToken);
        }

        /// <summary>
        /// Turns the first row of the summaries table into a column-name dictionary. First throws
        /// when the table has no rows.
        /// </summary>
        private async Task<Dictionary<string, dynamic>> SummaryRow(CancellationToken cancellationToken)
        {
            var result = await m_listCacheService.CalculateSummariesAsync(cancellationToken);
            var table = result.Data.Tables[0];

            var summary = table.AsEnumerable().Select(row => table.Columns.Cast<DataColumn>().ToDictionary(column => column.ColumnName, column => row[column])).ToList().First();
            return summary;
        }

        /// <summary>
        /// Same as SummaryRow but for checked records only, with the filter applied when withFilter
        /// is true.
        /// </summary>
        private async Task<Dictionary<string, dynamic>> SummaryCheckedRow(bool withFilter, CancellationToken cancellationToken)
        {
            var result = await m_listCacheService.CalculateCheckedSummariesAsync(withFilter, cancellationToken);
            var table = result.Data.Tables[0];

            var summary = table.AsEnumerable().Select(row => table.Columns.Cast<DataColumn>().ToDictionary(column => column.ColumnName, column => row[column])).ToList().First();
            return summary;
        }

        /// <summary>
        /// Removes a list. Null or empty ids and ids longer than 36 characters return null without
        /// touching anything.
        /// </summary>
        public async Task<dynamic> Clean(string cache)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }

            if(cache.Length > 36)
            {
                return null;
            }

            var clientId = m_userSession.ClientId;

            // noCheck is true, so a missing stored state does not throw and cleanup still runs.
            await SetSessionData(cache, true);

            // Removes the stored state, the saved filter condition and the cached summary before
            // the cache service cleans its own data.
            await m_sessionStorage.RemoveAsync(clientId, cache);
            await m_sessionStorage.RemoveAsync(clientId, cache + "-fI");
            await CleanSummary(clientId, cache);

            await m_listCacheService.CleanAsync();

            return Task.FromResult(0);
        }

        /// <summary>
        /// Drops the summary cached under cache + "-s", so the next GetSummary recomputes it. An
        /// empty cache does nothing.
        /// </summary>
        public async Task CleanSummary(string clientId, string cache)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return;
            }

            await m_sessionStorage.RemoveAsync(clientId, cache + "-s");
        }

        /// <summary>
        /// Converts the request sorters, sorts the cached list and stores the updated state. An
        /// empty cache returns success false rather than throwing.
        /// </summary>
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
                await m_listCacheService.SortAsync(cacheSorters, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }

            await m_sessionStorage.PutAsync(m_userSession.ClientId, cache, m_listCacheService.SessionData, cancellationToken);

            return new DocumentListSortResultDto { success = true };
        }

        /// <summary>
        /// Builds the filter object for Init from filters keyed by column. The keys are appended to
        /// the identifier's FilterColumns without removing duplicates.
        /// </summary>
        private DocumentsListFilterObject SetFilter(DocumentListIdentifier identifier, Dictionary<string, DocumentListFilterDto> filters, string filtersUnion)
        {
            var filterDtoArray = filters.Select(pair => pair.Value).ToArray();
            var filterColumns = filters.Select(pair => pair.Key).ToList();
            if (filterColumns.Count == 0)
            {
                filterColumns = null;
            }
            var idf_cols = identifier.FilterData.FilterColumns?.ToList() ?? new List<string>();
            idf_cols.AddRange(filterColumns ?? new List<string>());
            identifier.FilterData.FilterColumns = idf_cols.ToArray();

            var filterCollection = FilterBuilderHelper.ConvertFilters(filterDtoArray);

            // The union text is parsed case-insensitively; a null or unknown value falls back to
            // OR.
            var combinedWith = FilterUnion.OR;
            if (!Enum.TryParse(filtersUnion, true, out combinedWith))
            {
                combinedWith = FilterUnion.OR;
            }

            return new DocumentsListFilterObject
            {
                Filters = filterCollection,
                FiltersUnion = combinedWith
            };
        }

        /// <summary>
        /// Applies filters to a loaded list through ListInnerFilter and stores the changed state.
        /// An empty cache returns null.
        /// </summary>
        public async Task<DocumentListFilterResultDto> Filter(string cache, DocumentListFilterDto[] filters, string filtersUnion, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(cache))
            {
                return null;
            }
            await SetSessionData(cache);

            var documentFilterObject = GetDocumentFilterObject(filters, filtersUnion);

            try
            {
                var result = await ListInnerFilter.Filter(
                    cancellationToken, 
                    m_userSession, 
                    m_listCacheService,
                    m_sessionStorage,
                    documentFilterObject);

                await m_sessionStorage.PutAsync(m_userSession.ClientId, cache, m_listCacheService.SessionData, cancellationToken);

                return result;
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Converts filter DTOs into a filter collection. An unparseable union text, null included,
        /// becomes OR.
        /// </summary>
        private DocumentsListFilterObject GetDocumentFilterObject(DocumentListFilterDto[] filters, string filtersUnion)
        {
            var filterCollection = FilterBuilderHelper.ConvertFilters(filters);

            if (!Enum.TryParse<FilterUnion>(filtersUnion, ignoreCase: true, out var combinedWith))
            {
                combinedWith = FilterUnion.OR;
            }

            return new DocumentsListFilterObject
            {
                FiltersUnion = combinedWith,
                Filters = filterCollection
            };
        }

        /// <summary>
        /// Links are parsed as int, so a non-numeric link throws a format error, which is not
        /// caught here.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataByLinks(string cache, List<string> links, string[] columns, CancellationToken cancellationToken = default)
        {
            await SetSessionData(cache);

            var recordsIds = links.Select(int.Parse).ToArray();
            var outcome = await m_listCacheService.GetDataByLinksAsync(columns, recordsIds, false, cancellationToken);
            return outcome;
        }

        /// <summary>
        /// Returns one record's values as strings, in column order. It returns null when the result
        /// has no table, rows or columns, and null cells stay null.
        /// </summary>
        public async Task<string[]> GetDataByID(string cache, long recId, string[] columns, bool withFilter = false, CancellationToken cancellationToken = default)
        {
            await SetSessionData(cache);
            try
            {
                SchemableRelationalOutcome outcome = await m_listCacheService.GetDataAsync(columns, new[] { recId }, withFilter, cancellationToken);
                if (outcome.Data is null || outcome.Data.Tables is null || outcome.Data.Tables.Count == 0 || outcome.Data.Tables[0].Rows.Count == 0 || outcome.Data.Tables[0].Columns.Count == 0)
                {
                    return null;
                }

                return outcome.Data.Tables[0].Rows[0].ItemArray.ToList().Select(r => r?.ToString()).ToArray();
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Restores the list state and reads the records by id, optionally through the filter.
        /// Failures become the shared SoftException.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataByIDs(string cache, long[] recordIds, string[] columns, bool withFilter = false, CancellationToken cancellationToken = default)
        {
            await SetSessionData(cache);
            try
            {
                return await m_listCacheService.GetDataAsync(columns, recordIds, withFilter, cancellationToken);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Returns the second value of the row, not the first, or null when the record is missing.
        /// </summary>
        private async Task<string> GetDataByID(string cache, long recId, string field, CancellationToken cancellationToken = default)
        {
            return (await GetDataByID(cache, recId, new[] { field }, false, cancellationToken))?[1];
        }

        /// <summary>
        /// Looks up the record id in the service's current state without restoring by cache id.
        /// </summary>
        public async Task<long> GetRecordId(int? closeCodeValue, object closeCodeUnuiqeValue,CancellationToken cancellationToken = default)
        {
            return await m_listCacheService.GetRecordIdAsync(closeCodeValue,closeCodeUnuiqeValue, cancellationToken);
        }

        /// <summary>
        /// Builds a grouping tree. It sorts the list by the requested columns, reads those columns
        /// and then restores the previous sort. A direction other than "asc" in any case, null
        /// included, sorts descending.
        /// </summary>
        public async Task<List<GroupPlainTree.FilterTreeNode>> GetGroupTree(string cache, DocumentListSorter[] columns, CancellationToken cancellationToken)
        {
            await SetSessionData(cache);
            var sortBackup = m_listCacheService.SessionData.SortColumns;

            var sortColumns = columns.Select(sorter => new Tuple<string, bool>(sorter.property, sorter.direction?.ToLower() == "asc")).ToArray();

            try
            {
                await m_listCacheService.SortAsync(sortColumns, cancellationToken);
                var sortProps = columns.Select(x => x.property).ToArray();

                var outcome = await m_listCacheService.GetDataAsync(sortProps, -1, -1, false, null, cancellationToken);
                await m_listCacheService.SortAsync(sortBackup, cancellationToken);

                var columnsList = outcome.Data.Tables[0].GetColumnsList();
                // The first column of the result is dropped before building the tree, so grouping
                // starts from the column after it.
                columnsList.RemoveAt(0);
                return GroupPlainTree.GetTree(outcome.Data.Tables[0].AsEnumerable().ToList(), columnsList.ToArray(), 0);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Runs an OR filter against the service's current state without restoring by cache id. No
        /// user session or storage is passed, so nothing is persisted.
        /// </summary>
        public async Task<DocumentListFilterResultDto> CheckGroups(DocumentListFilterDto[] filters, CancellationToken cancellationToken)
        {
            try
            {
                var documentFilterObject = GetDocumentFilterObject(filters, "OR");
            
                return await ListInnerFilter.Filter(
                    cancellationToken,
                    null,
                    m_listCacheService,
                    null,
                    documentFilterObject);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
                throw new SoftException(EXCEPTION_MESSAGE, EXCEPTION_RECOMMENDATION);
            }
        }

        /// <summary>
        /// Restores state only when the service holds none, then returns the object link stored by
        /// Init, or null.
        /// </summary>
        public async Task<int?> GetObjectLink(string cache)
        {
            if (m_listCacheService.SessionData is null)
            {
                await SetSessionData(cache);
            }
            return m_listCacheService.SessionData?.DataAdjuster.ObjectLink;
        }

        /// <summary>
        /// Reads the document access rights for an object code through the schema provider.
        /// </summary>
        public async Task<QueryResult> GetDocumentAccessAsync(string objCode, bool ignoreAdmin, CancellationToken cancellationToken)
        {
            return await m_schemaProvider.GetDocumentAccessAsync(objCode, ignoreAdmin, cancellationToken);
        }

        /// <summary>
        /// Returns true once after Init's background continuation has recorded completion for
        /// clientListId. The recorded state is then cleared, so later calls return false until the
        /// next completion.
        /// </summary>
        public async Task<bool> GetNoCacheColumnsLoadingState(string clientId, string clientListId)
        {
            var taskClientProgressSession = new NoCacheColumnsLoadStateProgressSession(clientId, m_sessionStorage);
            var state = await taskClientProgressSession.GetTaskState(clientListId);

            var loaded = state != null;
            if (loaded) await taskClientProgressSession.ClearTaskState(clientListId);

            return loaded;
        }
    }
}
