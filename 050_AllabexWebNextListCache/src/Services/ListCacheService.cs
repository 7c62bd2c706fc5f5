/*
 * Serves a document list to a client from a per-session copy held in a cache database, and answers
 * the client's later paging, filtering, sorting, marking and summary requests from that copy.
 * LoadAsync starts a session. It retires any previous session through CleanAsync and prepares
 * cache info. It then fills fresh tables from the source, or, when a cache already exists, loads
 * stamps and only the missing records. It merges in the non-cached columns, builds the client
 * table and posts a flush to the shared cache through the broker. Everything later calls need
 * lives in SessionData. Most readers throw while DataGuid is empty or CacheTables is null. A
 * static map of AsyncAutoResetEvent keyed by DataGuid lets a pending flush hold back the
 * background finalization that CleanAsync schedules.
 */
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.Data.Pg;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.MQ.Core;
using Allabex.MQ.Core.Interfaces;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.DbAccess;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.SqlFilter;
using Allabex.Webservice.Client.LongCommands;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Utils = Allabex.Utilities.Utils;

namespace Allabex.WebNext.ListCache.Services
{
    /// <summary>
    /// Runs as an IWorker, so the broker can be handed this instance and later run
    /// SaveToCacheAsync, FinalizeSessionAsync and DeleteCacheAsync on it. It reports queue
    /// "listcache", a sub-queue postfix taken from the session's DbSchema, and Exclusive set to
    /// true. Its only serialized state is SessionData; the collaborators are injected.
    /// </summary>
    public class ListCacheService<TAdapter, TIdentifier, TOutcome> :
        IWorker,
        IListCacheService<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        /// <summary>
        /// Shared by every instance of the same closed generic type. LoadAsync adds an object code
        /// when a cache-mode load comes back without usable stamps, outside debug builds. Nothing
        /// shown removes codes, so such objects stay in plain loading mode for the life of the
        /// process. A code added twice does no harm, because only Contains is asked.
        /// </summary>
        private static readonly ConcurrentBag<string> s_objectCodesWithNoCacheSupport = new ConcurrentBag<string>();
        /// <summary>
        /// One event per live session, keyed by DataGuid. LoadAsync adds it already signalled.
        /// SaveToCacheAsync resets it while a flush is being posted and sets it again in its
        /// finally block. CleanAsync removes it and waits on it, up to a timeout, before posting
        /// session finalization.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, AsyncAutoResetEvent> s_syncEvents =
            new ConcurrentDictionary<Guid, AsyncAutoResetEvent>();

        /// <summary>
        /// Asked for a handler by type in GetDataLoader. The result is cast, so a factory that
        /// returns another handler type makes the cast throw.
        /// </summary>
        private readonly Func<Type, LongCommandHandler> m_longCommandHandlerFactory;
        private readonly ILoggerFactory m_loggerFactory;
        /// <summary>
        /// Performs the actual loads and copies into named cache tables. DataLoadingProgress
        /// subscriptions are forwarded straight to it.
        /// </summary>
        [NonSerialized]
        private readonly DocListLoaderModel<TAdapter, TIdentifier, TOutcome> m_dataLoaderModel;
        [NonSerialized]
        private readonly SettingsAdapter m_settingsAdapter;
        /// <summary>
        /// Used only in UpdateRecordsAsync, to read the keep-marked-records setting through
        /// m_settingsAdapter.
        /// </summary>
        private readonly IDomainProxy m_domainProxy;
        /// <summary>
        /// Receives deferred calls to this worker: the cache flush, session finalization and
        /// deletion of old cache versions.
        /// </summary>
        [NonSerialized]
        private readonly Broker m_broker;

        /// <summary>
        /// Holds all per-session state: table names, schemas, filter, sort and row counts. The
        /// service methods read it on every call instead of keeping their own copies, so replacing
        /// it switches the whole session.
        /// </summary>
        [JsonProperty]
        public ListCacheSessionData SessionData { get; private set; }

        /// <summary>
        /// Replaces the session state wholesale and rejects null. When the new data carries cache
        /// connection settings, they are pushed into the adapter so later CacheArguments reflect
        /// them.
        /// </summary>
        public void SetSessionData(ListCacheSessionData data)
        {
            SessionData = data ?? throw new ArgumentNullException(nameof(data));
            if (data.CacheConnectionSettings != null)
                CacheAdapter?.SetConnectionSettings(data.CacheConnectionSettings);
        }

        /// <summary>
        /// Read from SessionData on each access. It is only meaningful after LoadAsync or
        /// ClearCacheStampsAsync has generated a DataGuid.
        /// </summary>
        public string SessionId => SessionData.SessionId;

        // IWorker
        [JsonIgnore]
        public Version Version => new Version("1.0.0.513");
        /// <summary>
        /// Set by LoadAsync from the source connection's user name. It is passed with every broker
        /// post.
        /// </summary>
        [JsonIgnore]
        public string UserName => SessionData.UserName;
        [JsonIgnore]
        public string QueueName => "listcache";
        /// <summary>
        /// Varies with the cache schema of the session, so workers for different schemas report
        /// different postfixes.
        /// </summary>
        [JsonIgnore]
        public string SubQueuePostfix => SessionData.DbSchema;
        [JsonIgnore]
        public string TaskName => null;
        /// <summary>
        /// Reported to the broker as part of the IWorker contract; this worker always answers true.
        /// </summary>
        [JsonIgnore]
        public bool Exclusive => true;
        //IListCacheService
        [JsonIgnore]
        public CommandArguments CacheArguments => CacheAdapter.Arguments;
        /// <summary>
        /// Comes straight from the adapter; nothing in this class changes it.
        /// </summary>
        public ListCacheSettings Settings => CacheAdapter.Settings;

        /// <summary>
        /// Used only to ask, once per LoadAsync, whether the requested list is cached at all.
        /// </summary>
        private DocumentListLoader2<TAdapter, TOutcome> GetDataLoader() =>
            (DocumentListLoader2<TAdapter, TOutcome>)m_longCommandHandlerFactory.Invoke(typeof(DocumentListLoader2<TAdapter, TOutcome>));



        /// <summary>
        /// Does all SQL work against the cache database; every public method delegates to it. The
        /// constructor requires it to be non-null.
        /// </summary>
        private ListCacheAdapter CacheAdapter { get; }
        /// <summary>
        /// Forwards subscriptions to the loader model, so progress comes from whatever that model
        /// raises during its loads.
        /// </summary>
        public event EventHandler<LoadingProgressEventArgs> DataLoadingProgress
        {
            add { m_dataLoaderModel.DataLoadingProgress += value; }
            remove { m_dataLoaderModel.DataLoadingProgress -= value; }
        }



        /// <summary>
        /// Only cacheAdapter and broker are checked for null. The fresh SessionData has an empty
        /// DataGuid and null CacheTables, so the data readers throw until LoadAsync has run.
        /// </summary>
        public ListCacheService(
            DocListLoaderModel<TAdapter, TIdentifier, TOutcome> dataLoaderModel,
            SettingsAdapter settingsAdapter,
            ListCacheAdapter cacheAdapter,
            IDomainProxy domainProxy,
            Broker broker,
            Func<Type, LongCommandHandler> longCommandHandlerFactory,
            ILoggerFactory loggerFactory
            )
        {
            m_dataLoaderModel = dataLoaderModel;
            m_settingsAdapter = settingsAdapter;
            m_domainProxy = domainProxy;
            CacheAdapter = cacheAdapter ?? throw new ArgumentNullException(nameof(cacheAdapter));
            m_broker = broker ?? throw new ArgumentNullException(nameof(broker));
            m_longCommandHandlerFactory = longCommandHandlerFactory;
            m_loggerFactory = loggerFactory;

            SessionData = new ListCacheSessionData();
        }

        /// <summary>
        /// Returns the first outcome together with two optional tasks. The first task is the
        /// no-cache load still running, left null when it was awaited here. The second is the flush
        /// to the shared cache, left null when there were no stamps. The caller owns both tasks;
        /// faults in them are not observed here.
        /// </summary>
        public async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>> LoadAsync(
            CommandArguments arguments,
            DocumentListIdentifier identifier,
            string clientId,
            bool awaitNocache = false,
            DocumentsListFilterObject objFilter = null,
            CancellationToken cancellationToken = default)
        {
            // Fails before any session state is touched when the adapter has no cache connection
            // arguments.
            if (CacheArguments is null)
                throw new Exception("Не определены параметры соединения с БД кэша");

            // Retires a previous session that this instance still holds. Signalling its event
            // first means the cleanup's wait sees the event already set and does not sit out its
            // timeout, unless a flush resets it in between. CleanAsync then clears the old state.
            if (SessionData.DataGuid != Guid.Empty && SessionData.DbSchema != null)
            {
                if (s_syncEvents.TryGetValue(SessionData.DataGuid, out var syncEvent))
                {
                    await syncEvent.SetAsync(cancellationToken);
                }

                await CleanAsync(cancellationToken);
            }
            // The client and user of the new session are recorded before any loading, because
            // later broker posts read UserName.
            SessionData.ClientId = clientId;
            SessionData.UserName = arguments.ConnectionSettings.UserName;
            // The adjuster carries the close code and the unique close code. Its MergingCode is
            // read once, here, and passed to every loader below.
            SessionData.DataAdjuster = new DocumentListAdjuster(identifier.FilterData.CloseCode, identifier.FilterData.CloseCodeUnique);
            var mergingColumn = SessionData.DataAdjuster.MergingCode;
            // A new DataGuid marks a new session. The event keyed by it is added right after.
            SessionData.DataGuid = Guid.NewGuid();

            // Starts signalled, so a cleanup scheduled before any flush begins has nothing to wait
            // for.
            var syncEvtNew = new AsyncAutoResetEvent(true);
            s_syncEvents.TryAdd(SessionData.DataGuid, syncEvtNew);

            SessionData.HasDeferredProcessing = false;
            // The id is derived from the new DataGuid and prefixed with "t", so it always begins
            // with that letter. It is passed both to PrepareCacheAsync and to CacheTables.
            SessionData.SessionId = "t" + Allabex.Utilities.ShortGuid.EncodeZBase32(SessionData.DataGuid);
            var dataLoader = GetDataLoader();
            // Cache mode needs the loader to report the list as cached and the object not to be in
            // the no-support bag. For example, a cached list whose object code was added after an
            // earlier stamp-less load gets false and takes the plain path.
            bool isCached = dataLoader.IsCached(arguments);
            bool isCacheModeSupported =
                isCached &&
                !s_objectCodesWithNoCacheSupport.Contains(identifier.ObjectCode);


            // The flag asks the adapter whether to check for an existing cache. The resulting
            // CacheInfo's IsExists chooses between the fresh-load branch and the reuse branch
            // below, and its VersionId feeds the table names.
            SessionData.CacheInfo = await PrepareCacheAsync(
                arguments,
                CacheArguments,
                identifier,
                SessionData.SessionId,
                isCacheModeSupported,
                cancellationToken)
                .ConfigureAwait(false);

            // Table names are derived from the source type, the cache schema, the cache version
            // and the session id. The no-cache table starts reset and is assigned only if
            // non-cached data actually arrives.
            SessionData.CacheTables = new CacheTables(
                arguments.DataSourceType,
                SessionData.DbSchema,
                SessionData.CacheInfo.VersionId,
                SessionData.SessionId);

            SessionData.CacheTables.ResetNocacheTable();

            DocumentListOutcome outcome = null, outcomeStamps = null;
            Task<DocumentListOutcome> taskNoCache = null;

            // The relation and marking columns are normalised with the same case fixer used for
            // every other column name, so later lookups in the cache tables match.
            SessionData.ColumnChecked = ColumnNameFixer.FixColumnNameCase(identifier.FilterData.ColumnChecked);
            SessionData.ColumnRelKey = ColumnNameFixer.FixColumnNameCase(identifier.RelKey);
            SessionData.ColumnRelUp = ColumnNameFixer.FixColumnNameCase(identifier.RelUp);

            // The internal source is linked with the caller's token. Any failure below cancels it,
            // which stops sibling loads that are still running on the linked token. That includes
            // the no-cache load started inside LoadDataAndLinksAsync.
            using (var internalCts = new CancellationTokenSource())
            {
                var internalToken = internalCts.Token;
                using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(internalToken, cancellationToken))
                {
                    var linkedToken = linkedCts.Token;
                    try
                    {
                        {
                            // No reusable cache exists, so session tables are reset and filled
                            // from the source.
                            if (!SessionData.CacheInfo.IsExists)
                            {
                                SessionData.CacheTables.ResetCacheSessionTables();

                                if (isCacheModeSupported)
                                {
                                    // Non-cached columns are split off before the main load. The
                                    // cached links table is also used as the new-links table,
                                    // because everything is new here.
                                    MergeDataAndLinks(ref arguments, ref identifier);
                                    SessionData.CacheTables.LinksNewTableName = SessionData.CacheTables.LinksTableName;

                                    (outcome, outcomeStamps, taskNoCache) = await LoadDataAndLinksAsync(arguments, identifier, mergingColumn, SessionData.DataAdjuster, null, linkedToken)
                                        .ConfigureAwait(false);

                                    // Without a stamp column and a close code column the result
                                    // cannot be cached. Stamps are dropped and, outside debug
                                    // builds, the object is barred from cache mode from then on. A
                                    // cancelled load can also come back without stamps, so
                                    // cancellation is rethrown here rather than treated as a plain
                                    // outcome.
                                    if (!HasStamps(outcomeStamps, SessionData.DataAdjuster))
                                    {
                                        outcomeStamps = null;
                                        if (!ApplicationContext.Current.IsDebugBuild)
                                            s_objectCodesWithNoCacheSupport.Add(identifier.ObjectCode);
                                        cancellationToken.ThrowIfCancellationRequested();
                                    }
                                    else
                                    {
                                        // Stamps are present, so the local tables are created from
                                        // the outcome against the global cache table, keyed by the
                                        // adjuster's key columns.
                                        await CacheAdapter.CreateLocalTablesAsync(outcome, SessionData.CacheTables.GlobalCacheTableName, SessionData.DataAdjuster.KeyColumns, true, SessionData.CacheInfo, cancellationToken)
                                            .ConfigureAwait(false);
                                    }
                                }
                                else
                                {
                                    // Plain mode. The arguments are rebuilt only when their first
                                    // element is not this identifier. The whole list loads
                                    // straight into the new-records table, with no stamps and no
                                    // no-cache task.
                                    if (arguments.Length == 0 || !ReferenceEquals(arguments[0], identifier))
                                        arguments = new CommandArguments(arguments) { Arguments = new object[] { identifier } };
                                    outcome = await m_dataLoaderModel.LoadOutcomeAsync(arguments, CacheAdapter, SessionData.CacheTables.RecordsNewTableName, mergingColumn, SessionData.DataAdjuster, null, null, cancellationToken).ConfigureAwait(false);
                                }
                                // Any path that ends without stamps resets the cache tables.
                                // Later, HasStamps also decides that no flush is posted.
                                if (!HasStamps(outcomeStamps, SessionData.DataAdjuster))
                                    SessionData.CacheTables.ResetCacheTables();
                            }
                            else
                            {
                                // A cache exists. Stamps are loaded first into the links table,
                                // from a copy of the identifier so the original is left as it was.
                                // Without stamps the load stops with a SoftException naming the
                                // object code.
                                MergeDataAndLinks(ref arguments, ref identifier);

                                outcomeStamps = await LoadStampsAsync(new CommandArguments(arguments), CacheAdapter, identifier.JsonCopy(), SessionData.CacheTables.LinksTableName, SessionData.DataAdjuster, cancellationToken).ConfigureAwait(false);
                                if (!HasStamps(outcomeStamps, SessionData.DataAdjuster))
                                    throw new SoftException(string.Format(LocalizableResources.ListCacheService_LoadAsync_, identifier.ObjectCode));


                                (outcome, outcomeStamps, taskNoCache) = await LoadDataAndLinksAsync(arguments, identifier, mergingColumn, SessionData.DataAdjuster, outcomeStamps, linkedToken)
                                    .ConfigureAwait(false);

                                // The restricted row count comes from the stamps load, not from
                                // the data load.
                                outcome.RestrictedRowCount = outcomeStamps.RestrictedRowCount;
                            }

                            // Both schemas are cleared. TableSchema is re-read from the outcome
                            // below, and TableSchemaNoCache is set only when non-cached data is
                            // saved.
                            SessionData.TableSchema = null;
                            SessionData.TableSchemaNoCache = null;

                            // A no-cache load is running only when the identifier listed
                            // non-cached columns.
                            if (taskNoCache != null)
                            {
                                DocumentListOutcome outcomeNocache = null;
                                // When the caller asked to wait, the real non-cached data is
                                // merged now and no task is handed back.
                                if (awaitNocache)
                                {
                                    outcomeNocache = await taskNoCache.ConfigureAwait(false);
                                    taskNoCache = null;

                                }
                                else
                                {
                                    // Otherwise the service tries to get an empty no-cache table
                                    // from the cache database, so the schema can be merged without
                                    // waiting. That is possible only when a global cache table
                                    // exists. If nothing comes back, it falls back to waiting for
                                    // the real load.
                                    outcomeNocache =
                                        SessionData.CacheTables.GlobalCacheTableName is null
                                            ? null
                                            : await CacheAdapter.GetEmptyNoCacheTableAsync(
                                                CacheArguments,
                                                identifier.FilterData.NoCacheColumns,
                                                SessionData.CacheTables,
                                                outcome,
                                                cancellationToken)
                                                .ConfigureAwait(false);

                                    if (outcomeNocache is null)
                                    {
                                        outcomeNocache = await taskNoCache.ConfigureAwait(false);
                                        taskNoCache = null;
                                    }
                                }

                                if (outcomeNocache != null)
                                {
                                    if (taskNoCache != null && taskNoCache.IsCompleted && !taskNoCache.IsCanceled && !taskNoCache.IsFaulted)
                                    {
                                        outcomeNocache = taskNoCache.Result;
                                        taskNoCache = null;
                                    }
                                    // The outcome gains any non-cached columns it lacks, so
                                    // TableSchema taken below covers both sets of columns.
                                    MergeSchemas(outcomeNocache, outcome);

                                    if (outcomeNocache.Data?.Tables.Count > 0)
                                    {
                                        // The no-cache table is assigned only when the non-cached
                                        // outcome has at least one table.
                                        SessionData.CacheTables.AssignNocacheTable();

                                        // Only real non-cached data is saved, started without
                                        // awaiting. SaveNonCachedDescAsync sets TableSchemaNoCache
                                        // before its first await, so the schema is already in
                                        // place for the client table build below. While the task
                                        // is still pending, TableSchemaNoCache stays null.
                                        if (taskNoCache is null)
                                        {
                                            _ = SaveNonCachedDescAsync(outcomeNocache, cancellationToken);
                                        }

                                    }
                                }
                            }


                            // TableSchema was cleared above, so it always takes the outcome's
                            // first schema here.
                            SessionData.TableSchema ??= outcome.DataSchema[0];
                            // A unique close code that the loaded schema lacks is dropped from the
                            // adjuster. Later stamp checks and page comparisons then fall back to
                            // the plain close code.
                            if (!SessionData.TableSchema.Contains(SessionData.DataAdjuster.CloseCodeUnique))
                                SessionData.DataAdjuster.CloseCodeUnique = null;

                            var filterData = identifier.FilterData;
                            // An object filter becomes SQL over the cached columns and is added to
                            // any condition already on the identifier. For example, an existing "A
                            // = 1" and a built "B > 2" give "A = 1 and (B > 2)". filterData and
                            // identifier.FilterData are the same object, so the identifier itself
                            // is changed.
                            if (objFilter != null)
                            {
                                var ss = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);
                                if (!string.IsNullOrEmpty(ss))
                                {
                                    var hasCondition = !string.IsNullOrEmpty(identifier.FilterData.FilterCondition);
                                    identifier.FilterData.FilterCondition = hasCondition
                                        ? $"{filterData.FilterCondition} and ({ss})"
                                        : ss;
                                }

                                // Filter columns are derived from the filter properties only when
                                // the identifier did not already supply them.
                                filterData.FilterColumns ??= GetFilterColumns(
                                       objFilter.Filters.Select(f => f.Property),

                                                         SessionData.TableSchema,
                                       SessionData.TableSchemaNoCache);

                            }
                            // A missing condition becomes an empty string for the first build.
                            var filterCondition = identifier.FilterData.FilterCondition ?? string.Empty;
                            var filterColumns = identifier.FilterData.FilterColumns;
                            // The checked-order column is normalised. The build that follows is
                            // the initial one (true), receives isCached and a zero prior row
                            // count, and returns the marked schema, the total row count and the
                            // filtered row count.
                            var columnCheckedOrder = ColumnNameFixer.FixColumnNameCase(identifier.ColumnCheckedOrder);

                            (SessionData.TableSchemaMarked, SessionData.RowsCount, SessionData.FilteredRowsCount) = await CacheAdapter.BuildClientDataTableAsync(
                                CacheArguments,
                                SessionData.TableSchema,
                                SessionData.TableSchemaNoCache,
                                SessionData.ColumnChecked,
                                columnCheckedOrder,
                                SessionData.ColumnRelKey,
                                SessionData.ColumnRelUp,
                                identifier.FilterData.SortColumns,
                                identifier.FilterData.DefaultSortColumns,
                                filterCondition,
                                filterColumns,
                                SessionData.CacheTables,
                                SessionData.DataAdjuster,
                                true,
                                isCached,
                                0,
                                SessionData.CacheInfo,
                                identifier.FilterData.ExLinks,
                                cancellationToken).ConfigureAwait(false);


                            // The client sees the total built into the session table.
                            outcome.AllRowsCount = SessionData.RowsCount;

                            // The outcome's column names become the default column set for
                            // GetDataAsync(offset, limit).
                            SessionData.Columns = outcome.Data.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
                            // The checked-order column is kept only if the marked schema contains
                            // it. Otherwise readers and marking calls get null.
                            SessionData.ColumnCheckedOrder = SessionData.TableSchemaMarked?.Contains(columnCheckedOrder) == true
                                ? columnCheckedOrder
                                : null;

                            // The applied filter, sort and exclusion links are stored so
                            // FilterAndSortAsync, UpdateRecordsAsync and the readers can reapply
                            // them.
                            SessionData.FilterColumns = filterColumns;
                            SessionData.FilterCondition = filterCondition;
                            SessionData.SortColumns = identifier.FilterData.SortColumns;
                            SessionData.DefaultSortColumns = identifier.FilterData.DefaultSortColumns;
                            SessionData.ExLinks = identifier.FilterData.ExLinks;

                            Task saveTask = null;
                            // The flush is posted only when stamps exist. It gets no cancellation
                            // token, so cancelling the caller's load does not cancel it.
                            if (HasStamps(outcomeStamps, SessionData.DataAdjuster))
                            {
                                saveTask = SaveToCacheAsync(SessionData.DataAdjuster, CancellationToken.None);
                            }

                            return Tuple.Create(outcome, taskNoCache, saveTask);
                        }
                    }
                    catch
                    {
                        // Cancels any load still running on the linked token before the exception
                        // propagates.
                        internalCts.Cancel();
                        throw;
                    }
                }
            }

            return Tuple.Create((DocumentListOutcome)null, (Task<DocumentListOutcome>)null, (Task)null);

        }

        /// <summary>
        /// Keeps the schema columns whose names appear among the filter properties: cached columns
        /// first, then non-cached ones, each passed through the case fixer. The match uses the
        /// exact names from the schema keys. For example, properties [A, B] with A cached and B
        /// non-cached give [fixed A, fixed B]. A null schema is skipped, and an empty array comes
        /// back when nothing matches.
        /// </summary>
        private string[] GetFilterColumns(
            IEnumerable<string> filterProperties,
            TableSchema tableSchema,
            TableSchema tableSchemaNoCache)
        {
            var columns = new List<string>();
            if(tableSchema != null)
                columns.AddRange(tableSchema.Columns.Keys.Where(column => filterProperties.Contains(column))
                                                             .Select(column => ColumnNameFixer.FixColumnNameCase(column)));
            if(tableSchemaNoCache != null)
                columns.AddRange(tableSchemaNoCache.Columns.Keys.Where(column => filterProperties.Contains(column))
                                                                .Select(column => ColumnNameFixer.FixColumnNameCase(column)));

            return columns.ToArray();
        }


        /// <summary>
        /// Сортировка/фильтрация списка
        /// </summary>
        public async Task<int> FilterAndSortAsync(
            DocumentListIdentifier identifier,
            CancellationToken cancellationToken = default)
        {
            // Uses the condition, filter columns and sort carried on the identifier. A null
            // condition keeps the current filter, as FilterAndSortInternalAsync describes.
            return await FilterAndSortInternalAsync(identifier.FilterData.FilterCondition, identifier.FilterData.FilterColumns, identifier.FilterData.SortColumns, cancellationToken).ConfigureAwait(false);
        }
        public async Task<int> FilterAndSortAsync(
            DocumentsListFilterObject objFilter,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            // Passes null filter columns, so they are derived from the filter object's properties.
            return await FilterAndSortAsync(objFilter, null, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        public async Task<int> FilterAndSortAsync(
            string filterCondition,
            IEnumerable<string> filterProperties,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {


            // Explicit filter columns take precedence. They are derived from the properties only
            // when none are given and properties exist.
            if (filterColumns is null && filterProperties != null)
            {
                filterColumns = GetFilterColumns(filterProperties, SessionData.TableSchema, SessionData.TableSchemaNoCache);
            }

            return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken).ConfigureAwait(false);
        }


        public async Task<int> FilterAndSortAsync(
            DocumentsListFilterObject objFilter,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {

            // Filter columns are derived from the filter object only when none were given and it
            // has content.
            if(filterColumns is null && !Utils.IsNullOrEmpty(objFilter))
                filterColumns = GetFilterColumns(
                    objFilter.Filters.Select(f => f.Property),
                                     SessionData.TableSchema,
                    SessionData.TableSchemaNoCache);

            var filterCondition = string.Empty;
            // A null filter object is sent as an empty condition rather than null. The stored
            // filter is therefore replaced with none, not kept.
            if(objFilter is null)
                return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken).ConfigureAwait(false);


            // The initial filter always leads. For example, InitFilter "X" with a built "Y" gives
            // "X and (Y)", and with an empty build it gives just "X".
            filterCondition = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);
            if (!string.IsNullOrEmpty(objFilter.InitFilter))
            {
                filterCondition = string.IsNullOrEmpty(filterCondition)
                    ? objFilter.InitFilter
                    : $"{objFilter.InitFilter} and ({filterCondition})";
            }
            return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends a null condition, so only the sort changes and the stored filter is reused.
        /// </summary>
        public async Task SortAsync(
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            await FilterAndSortInternalAsync(null, null, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Rebuilds the client table from the session's cache tables. A null condition with no
        /// stored filter passes the stored value. Any other call passes the given condition as it
        /// is, including null when a filter is stored. The build is not the initial one and reuses
        /// the stored total row count.
        /// </summary>
        private async Task<int> FilterAndSortInternalAsync(
            string filterCondition,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables is null)
            {
                throw new Exception("Нет сеансовых данных для фильтрации/сортировки");
            }

            var (tableSchemaMarked, _, filteredRowsCount) = await CacheAdapter.BuildClientDataTableAsync(
                CacheArguments,
                SessionData.TableSchema,
                SessionData.TableSchemaNoCache,
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                SessionData.ColumnRelKey,
                SessionData.ColumnRelUp,
                sortColumns,
                SessionData.DefaultSortColumns,
                (filterCondition is null && string.IsNullOrEmpty(SessionData.FilterCondition))
                    ? SessionData.FilterCondition
                    : filterCondition,
                filterColumns,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                false,
                null,
                SessionData.RowsCount,
                SessionData.CacheInfo,
                SessionData.ExLinks,
                cancellationToken).ConfigureAwait(false);

            // Only a non-null condition replaces the stored filter and its row count. The sort is
            // always stored, and a sort-only call returns the previous filtered count.
            if (filterCondition != null)
            {
                SessionData.FilterColumns = filterColumns;
                SessionData.FilterCondition = filterCondition;
                SessionData.FilteredRowsCount = filteredRowsCount;
            }
            SessionData.SortColumns = sortColumns;

            return SessionData.FilteredRowsCount;
        }



        /// <summary>
        /// Wraps the data source and identifier into command arguments whose only argument is the
        /// identifier.
        /// </summary>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync(
            DataSource dataSource, DocumentListIdentifier identifier, Tuple<long, int> page = null,
            CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource) { Arguments = new object[] { identifier } };
            return await UpdateRecordsAsync(arguments, page, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Обновление списка  в параметрах которого обновилась ссылка на данные
        /// </summary>
        /// <param name="arguments">Id исходного объекта</param>
        /// <returns></returns>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync(
            CommandArguments arguments,
            Tuple<long, int> page = null,
            CancellationToken cancellationToken = default)
        {
            // The close codes are read before any reload, so the page comparison uses the codes in
            // force when the call began.
            string closeCode = SessionData.DataAdjuster.CloseCode;
            string closeCodeUnique = SessionData.DataAdjuster.CloseCodeUnique;
            bool useCloseCodeUnique = !String.IsNullOrEmpty(closeCodeUnique);

            Tuple<long[], long[], long[]> result = null;
            // The first argument must be a DocumentListIdentifier; any other type makes the cast
            // throw.
            var identifier = (DocumentListIdentifier)arguments[0];

            if ((identifier.Links is null || identifier.Links.Count == 0) &&
                (identifier.Values is null || identifier.Values.Count == 0))
                return result;


            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables is null)
            {
                throw new Exception("Нет сеансовых данных для обновления");
            }

            DataTable dataOld = null;
            // With a page, its id and close-code columns are snapshotted before the update so they
            // can be compared afterwards.
            if (!(page is null))
            {
                dataOld = await LoadDataTableAsync().ConfigureAwait(false);
            }

            // Each pass uses three temporary tables: data, its description and links. They are
            // added to SessionTables, and the finally block drops them and removes them from that
            // list.
            var tempTables = new List<string>();
            var tempTableName = SessionData.CacheTables.GetTempTableName();
            var tempDescTableName = CacheTables.GetDescriptionTableName(tempTableName);
            var tmpLinksTableName = $"{tempTableName}_lnk";

            tempTables.AddRange(new[] { tempTableName, tempDescTableName, tmpLinksTableName });

            SessionData.CacheTables.SessionTables.AddRange(tempTables);

            // The caller's column list is kept so the finally block can put it back. When it is
            // empty, every cached column is requested, plus any non-cached column not already in
            // that list.
            var filterColumns = identifier.FilterData.Columns;
            if (identifier.FilterData.Columns is null ||
                identifier.FilterData.Columns.Length == 0)
            {
                if (SessionData.TableSchema is null)
                    throw new ArgumentNullException(nameof(identifier.FilterData.Columns), "Не определен состав колонок");
                identifier.FilterData.Columns = SessionData.TableSchema.Columns.Keys.ToArray();
                if (SessionData.TableSchemaNoCache != null)
                {
                    var ls = new List<string>(identifier.FilterData.Columns);
                    foreach (var key in SessionData.TableSchemaNoCache.Columns.Keys.Where(key => !ls.Contains(key)))
                    {
                        ls.Add(key);
                    }
                    identifier.FilterData.Columns = ls.ToArray();
                }
            }
            try
            {
                // Writes the links and loads the matching records into the temporary tables at the
                // same time, then returns the outcome and the link list.
                var (outcome, links) = await LoadDataByLinksAsync(arguments, identifier, tmpLinksTableName, tempTableName, cancellationToken).ConfigureAwait(false);

                // The checked column takes part only if it is set, was requested (compared without
                // case) and is present in the loaded schema.
                var columnChecked = !String.IsNullOrEmpty(SessionData.ColumnChecked) &&
                                     identifier.FilterData.Columns.Contains(SessionData.ColumnChecked,
                                         StringComparer.OrdinalIgnoreCase) &&
                                     outcome.DataSchema[0].Contains(SessionData.ColumnChecked);

                var isMarkKeepingMode = false;

                if (columnChecked)
                {
                    // Marks are kept only when the setting's value is exactly "1". A null setting,
                    // or any other value, leaves keeping off.
                    isMarkKeepingMode =
                        (await m_domainProxy.ExecuteAsync<ObjProperty>(
                            () => m_settingsAdapter.GetValue1Async(arguments, (DbConnection)null,
                                "NASTR_KEEP_RECORDS_MARKED", "BIT_VALUE",
                                0, TimeSpan.FromMinutes(1), cancellationToken),
                            cancellationToken)
                            .ConfigureAwait(false))?.Value == "1";
                }

                // Merges the reloaded rows into the session tables and refreshes both row counts.
                // An empty outcome skips the merge.
                if (outcome != null)
                {
                    (SessionData.RowsCount, SessionData.FilteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(
                        CacheArguments,
                        identifier.FilterData.Columns,
                        outcome.DataSchema[0],
                        tempTableName,
                        tmpLinksTableName,
                        SessionData.CacheTables,
                        SessionData.DataAdjuster,
                        SessionData.ColumnChecked,
                        isMarkKeepingMode,
                        SessionData.TableSchema,
                        SessionData.TableSchemaNoCache,
                        SessionData.FilterCondition,
                        SessionData.FilterColumns,
                        SessionData.ExLinks,
                        cancellationToken).ConfigureAwait(false);
                }

                // The group column may hold a comma-separated list. For example, "A, B" gives [A,
                // B] after trimming.
                if (!string.IsNullOrEmpty(SessionData.GroupColumn))
                {
                    var groupingColumns = !SessionData.GroupColumn.Contains(',') ?
                        new[] { SessionData.GroupColumn } :
                        SessionData.GroupColumn.Split(',').Select(c => c.Trim()).ToArray();

                    // When values were given, the group query also returns the "OBJECT" column,
                    // which is used below to rebuild value pairs.
                    var cols = identifier.Values?.Count > 0 ?
                               new[] { SessionData.DataAdjuster.CloseCode, "OBJECT" } :
                               new[] { SessionData.DataAdjuster.CloseCode };



                    var outcomeLinks =
                        await CacheAdapter.GetLinksAsync(
                            CacheArguments,
                            SessionData.TableSchema,
                            SessionData.TableSchemaNoCache,
                            cols,
                            groupingColumns,
                            SessionData.ColumnChecked,
                            SessionData.ColumnCheckedOrder,
                            tmpLinksTableName,
                            SessionData.CacheTables,
                            SessionData.DataAdjuster,
                            SessionData.ExLinks,
                            cancellationToken).ConfigureAwait(false);

                    // A second pass runs only when the group query returned a table with columns.
                    if (outcomeLinks.Data is { Tables.Count        : > 0 } &&
                        outcomeLinks.Data.Tables[0].Columns.Count > 0
                        )
                    {
                        // Works on a copy, so the caller's identifier keeps its own links and
                        // values. Each value pair is rebuilt as [second column, first column] from
                        // the group rows, and links come from the first column.
                        var resultj = identifier.JsonCopy();
                        if (identifier.Values?.Count > 0)
                        {
                            resultj.Values = new List<string[]>();
                            foreach (DataRow row in outcomeLinks.Data.Tables[0].Rows)
                            {
                                resultj.Values.Add(new[] { row[1].ToString(), row[0].ToString() });
                            }
                        }

                        if (identifier.Links?.Count > 0)
                        {
                            resultj.Links = new List<string>();
                            foreach (DataRow row in outcomeLinks.Data.Tables[0].Rows)
                            {
                                resultj.Links.Add(row[0].ToString());
                            }
                        }

                        // The group members found above are loaded through their own set of
                        // temporary tables, which are registered for the same drop as the first
                        // set.
                        if (resultj?.Values?.Count > 0 || resultj?.Links?.Count > 0)
                        {
                            var tempTableNameLinks = SessionData.CacheTables.GetTempTableName();
                            var tempDescTableNameLinks = CacheTables.GetDescriptionTableName(tempTableNameLinks);
                            var tmpLinksTableNameLinks = $"{tempTableNameLinks}_lnk";

                            tempTables.AddRange(new[] { tempTableNameLinks, tempDescTableNameLinks, tmpLinksTableNameLinks });
                            SessionData.CacheTables.SessionTables.AddRange(new[] { tempTableNameLinks, tempDescTableNameLinks, tmpLinksTableNameLinks });

                            var (outcomeNew, linksNew) = await LoadDataByLinksAsync(new CommandArguments(arguments) { Arguments = new object[] { resultj } }, resultj, tmpLinksTableNameLinks, tempTableNameLinks, cancellationToken).ConfigureAwait(false);

                            if (outcomeNew is not null)
                            {
                                (SessionData.RowsCount, SessionData.FilteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(
                                    CacheArguments,
                                    resultj.FilterData.Columns,
                                    outcomeNew.DataSchema[0],
                                    tempTableNameLinks,
                                    tmpLinksTableNameLinks,
                                    SessionData.CacheTables,
                                    SessionData.DataAdjuster,
                                    SessionData.ColumnChecked,
                                    isMarkKeepingMode,
                                    SessionData.TableSchema,
                                    SessionData.TableSchemaNoCache,
                                    SessionData.FilterCondition,
                                    SessionData.FilterColumns,
                                    SessionData.ExLinks,
                                    cancellationToken).ConfigureAwait(false);

                                if (linksNew is not null)
                                {
                                    // The page check below also recognises rows reloaded in the
                                    // second pass.
                                    links = links.Union(linksNew).ToList();
                                }
                            }
                        }
                    }
                }

                // A stored sort is reapplied after the merge. The filter argument is null when a
                // filter is stored and an empty string when none is. The build is not the initial
                // one and uses the refreshed row count.
                if (SessionData.SortColumns?.Length > 0)
                {
                    await CacheAdapter.BuildClientDataTableAsync(
                        CacheArguments,
                        SessionData.TableSchema,
                        SessionData.TableSchemaNoCache,
                        SessionData.ColumnChecked,
                        SessionData.ColumnCheckedOrder,
                        SessionData.ColumnRelKey,
                        SessionData.ColumnRelUp,
                        SessionData.SortColumns,
                        SessionData.DefaultSortColumns,
                        SessionData.HasFilter ? null : string.Empty,
                        SessionData.FilterColumns,
                        SessionData.CacheTables,
                        SessionData.DataAdjuster,
                        false,
                        null,
                        SessionData.RowsCount,
                        SessionData.CacheInfo,
                        SessionData.ExLinks,
                        cancellationToken).ConfigureAwait(false);
                }

                // Compares the page before and after the update, row by row.
                if (page != null)
                {
                    var useDeferredProcessing = false;
                    var idsCheckedNew = new List<long>();
                    var idsCheckedOld = new List<long>();
                    var idsNew = new List<long>();
                    DataTable dataNew = await LoadDataTableAsync().ConfigureAwait(false);
                    // Only indexes present in both snapshots are checked. A change in id, close
                    // code or unique close code at any index stops the comparison and leaves the
                    // result null. For example, old ids [5, 6, 7] against new [5, 9, 7] stop at
                    // the second row.
                    for (var i = 0; i < Math.Min(dataOld.Rows.Count, dataNew.Rows.Count); i++)
                    {
                        var rowOld = dataOld.Rows[i];
                        var rowNew = dataNew.Rows[i];
                        if (!Equals(rowOld[CacheAdapter.ColumnId], rowNew[CacheAdapter.ColumnId]) ||
                            !Equals(rowOld[closeCode], rowNew[closeCode]) ||
                             (useCloseCodeUnique && !Equals(rowOld[closeCodeUnique], rowNew[closeCodeUnique])))
                        {
                            useDeferredProcessing = true;
                            break;
                        }
                        // A row whose close code is among the loaded links counts as reloaded, so
                        // its id is reported.
                        if (links.Contains(rowNew[closeCode].ToString()))
                        {
                            idsCheckedNew.Add(Convert.ToInt64(rowNew[CacheAdapter.ColumnId]));
                        }
                    }

                    if (!useDeferredProcessing)
                    {
                        // Once the shared prefix matches, only the length difference is reported.
                        // For example, old [5, 6, 7] and new [5, 6, 7, 8] give new ids [8], while
                        // old [5, 6, 7] and new [5, 6] give dropped ids [7].
                        if (dataOld.Rows.Count <= dataNew.Rows.Count)
                        {
                            for (var i = dataOld.Rows.Count; i < dataNew.Rows.Count; i++)
                            {
                                var row = dataNew.Rows[i];
                                idsNew.Add(Convert.ToInt64(row[CacheAdapter.ColumnId]));
                            }
                        }
                        else
                        {
                            for (var i = dataNew.Rows.Count; i < dataOld.Rows.Count; i++)
                            {
                                var row = dataOld.Rows[i];
                                idsCheckedOld.Add(Convert.ToInt64(row[CacheAdapter.ColumnId]));
                            }
                        }

                        result = Tuple.Create(idsCheckedNew.ToArray(), idsNew.ToArray(), idsCheckedOld.ToArray());
                    }
                }
            }
            finally
            {
                // The column list is put back only when the caller originally sent none. In every
                // other case it was never changed.
                if (filterColumns == null || filterColumns.Length == 0)
                    identifier.FilterData.Columns = filterColumns;



                // Temporary tables are dropped with no cancellation token, and the drop is
                // awaited. A failure is logged instead of thrown, so it cannot replace an
                // exception already leaving the try block. Names leave SessionTables only after a
                // successful drop.
                await Task.Run(async () =>
                {
                    try
                    {
                        await CacheAdapter.DropTablesAsync(CacheArguments, tempTables.ToArray(), CancellationToken.None).ConfigureAwait(false);
                        foreach (var tempTable in tempTables)
                        {
                            SessionData.CacheTables.SessionTables.Remove(tempTable);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_loggerFactory.CreateLogger<ListCacheService<TAdapter, TIdentifier, TOutcome>>().LogError(ex, "Удаление таблиц");
                    }
                }, CancellationToken.None).ConfigureAwait(false);
            }


            return result;

            // Reads the page (offset page.Item1, limit page.Item2) with only the id, close code
            // and unique close code columns, under the current filter state. It is called only
            // where page is non-null.
            async Task<DataTable> LoadDataTableAsync()
            {
                var outcome = await CacheAdapter.GetDataAsync(
                    CacheArguments,
                    SessionData.TableSchema,
                    SessionData.TableSchemaNoCache,
                    new[] { CacheAdapter.ColumnId, closeCode, closeCodeUnique },
                    null,
                    null,
                    SessionData.HasFilter,
                    null,
                    null,
                    SessionData.CacheTables,
                    SessionData.DataAdjuster,
                    page.Item1,
                    page.Item2,
                    SessionData.ExLinks,
                    cancellationToken).ConfigureAwait(false);

                return outcome.Data.Tables[0];
            }
        }

        /// <summary>
        /// Runs link writing and data loading at the same time. The first failure cancels the
        /// internal source, so the sibling stops too. The loaded outcome is returned with the link
        /// list that the links writer produced.
        /// </summary>
        private async Task<Tuple<DocumentListOutcome, List<string>>> LoadDataByLinksAsync(
            CommandArguments arguments,
            DocumentListIdentifier identifier,
            string tmpLinksTableName,
            string tmpTableName,
            CancellationToken cancellationToken)
        {
            DocumentListOutcome outcome = null;
            List<string> links = null;
            using (var internalCts = new CancellationTokenSource())
            {
                var internalToken = internalCts.Token;
                using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(internalToken, cancellationToken))
                {
                    var linkedToken = linkedCts.Token;

                    var tasks = new List<Task>();

                    // TableSchema must already be set, because the close code column is looked up
                    // there to type the links table.
                    var closeCodeColumn = SessionData.TableSchema[SessionData.DataAdjuster.CloseCode];
                    var taskLinks = CacheAdapter.WriteLinksAsync(
                        CacheArguments,
                        tmpLinksTableName,
                        closeCodeColumn,
                        identifier.Values,
                        identifier.Links,
                        linkedToken);
                    tasks.Add(taskLinks);

                    var taskData =
                        m_dataLoaderModel.LoadOutcomeAsync(
                            arguments,
                            CacheAdapter,
                            tmpTableName,
                            SessionData.DataAdjuster.MergingCode,
                            SessionData.DataAdjuster,
                            cancellationToken: linkedToken);
                    tasks.Add(taskData);

                    // Awaits tasks in completion order so a failure surfaces as early as possible.
                    // The link list is read from its own task.
                    while (tasks.Any())
                    {
                        try
                        {
                            var task = await Task.WhenAny(tasks).ConfigureAwait(false);
                            tasks.Remove(task);
                            if (task == taskLinks)
                                links = await taskLinks;
                            else
                                await task;
                        }
                        catch
                        {
                            internalCts.Cancel();
                            throw;
                        }
                    }

                    // Safe to read: every task was awaited in the loop, so this one has completed
                    // successfully.
                    outcome = taskData.Result;
                }
            }
            return Tuple.Create(outcome, links);
        }


        /// <summary>
        /// Loads records into the new-records table. Null links mean a full load with the caller's
        /// arguments. An empty list first tries to create an empty records table from the stamps;
        /// if that throws, the error is logged and a load with an empty link list follows. A
        /// non-empty list loads only those records.
        /// </summary>
        private async Task<DocumentListOutcome> LoadRecordsNewAsync(CommandArguments arguments, DocumentListIdentifier identifier, string mergingColumn, DocumentListAdjuster dataAdjuster, DocumentListOutcome preOutcomeStamps, List<int> links, CancellationToken cancellationToken = default)
        {
            CommandArguments loadArguments;
            if (links != null)
            {
                if (links.Count == 0)
                {
                    try
                    {
                        return await CacheAdapter.CreateEmptyRecordsTableAsync(CacheArguments, SessionData.CacheTables, dataAdjuster, preOutcomeStamps, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        m_loggerFactory.CreateLogger<ListCacheService<TAdapter, TIdentifier, TOutcome>>().LogError(ex, "Создание пустой таблицы records_new");
                    }
                }

                // The copy switches to list mode and drops the non-cached columns, search filter,
                // ordered links, values and string links, so only the integer links select rows.
                var identifierNew = identifier.JsonCopy();
                identifierNew.FilterData.Mode = "list";
                identifierNew.FilterData.NoCacheColumns = null;
                identifierNew.UseSearchFilter = false;
                identifierNew.UseOrderedLinks = false;
                identifierNew.Values = null;
                identifierNew.Links = null;
                identifierNew.IntLinks = links;
                loadArguments = new CommandArguments(arguments) { Arguments = new object[] { identifierNew } };
            }
            else
                loadArguments = arguments;

            var outcome = await m_dataLoaderModel.LoadOutcomeAsync(
                         loadArguments,
                         CacheAdapter,
                         SessionData.CacheTables.RecordsNewTableName,
                         mergingColumn,
                         dataAdjuster,
                         cancellationToken: cancellationToken).ConfigureAwait(false);


            return outcome;
        }

        /// <summary>
        /// Uses the given stamps or loads them into the links table. It then starts, without
        /// awaiting, a load of the non-cached columns when the identifier has any. That load is
        /// limited to the links table only when the stamps are usable.
        /// </summary>
        private async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>>> LoadStampsAndNocacheRecordsAsync(
            CommandArguments arguments,
            DocumentListIdentifier identifier,
            string linksTableName,
            string nocacheTableName,
            string mergingColumn,
            DocumentListAdjuster dataAdjuster,
            DocumentListOutcome preOutcomeStamps,
            CancellationToken cancellationToken,
            CancellationToken cancellationTokenExternal)
        {

            var outcomeStamps =
                preOutcomeStamps ??
                await LoadStampsAsync(new CommandArguments(arguments), CacheAdapter, identifier.JsonCopy(), linksTableName, dataAdjuster, cancellationToken).ConfigureAwait(false);

            Task<DocumentListOutcome> taskNoCache = null;
            // The no-cache load starts after the stamps and runs on the external token. Cancelling
            // LoadDataAndLinksAsync's internal source therefore does not stop it; cancelling the
            // token passed in from LoadAsync does.
            if (HasNocacheColumns(identifier))
                taskNoCache =
                    LoadNoCacheRecordsAsync(new CommandArguments(arguments), CacheArguments, identifier.JsonCopy(), nocacheTableName,
                    HasStamps(outcomeStamps, dataAdjuster) ? linksTableName : null,
                    mergingColumn, dataAdjuster, cancellationTokenExternal);
            return new Tuple<DocumentListOutcome, Task<DocumentListOutcome>>(outcomeStamps, taskNoCache);
        }

        /// <summary>
        /// True only when the no-cache column list exists and is not empty.
        /// </summary>
        private static bool HasNocacheColumns(DocumentListIdentifier identifier)
        {
            return identifier.FilterData.NoCacheColumns?.Length > 0;
        }

        /// <summary>
        /// When the identifier lists both columns and no-cache columns, a copy is made whose
        /// columns exclude the no-cache ones, compared without case, and the arguments are rebuilt
        /// around it. For example, [A, B, C] minus [b] gives [A, C]. In every other case, the
        /// arguments are rebuilt only when their first element is not the identifier.
        /// </summary>
        internal static void MergeDataAndLinks(ref CommandArguments arguments, ref DocumentListIdentifier identifier)
        {
            if (identifier.FilterData.Columns?.Length > 0 &&
                identifier.FilterData.NoCacheColumns?.Length > 0)
            {
                identifier = identifier.JsonCopy();
                identifier.FilterData.Columns = identifier.FilterData.Columns.Except(identifier.FilterData.NoCacheColumns, StringComparer.OrdinalIgnoreCase).ToArray();
                
                arguments = new CommandArguments(arguments) { Arguments = new object[] { identifier } };
            }
            else if (arguments.Length == 0 || !ReferenceEquals(arguments[0], identifier))
                arguments = new CommandArguments(arguments) { Arguments = new object[] { identifier } };
        }

        /// <summary>
        /// Looks only at the first table. It needs a "stamp" column and either the close code
        /// column or a non-empty unique close code column. A null outcome, no tables or no columns
        /// give false.
        /// </summary>
        private static bool HasStamps(RelationalOutcome outcomeStamps, DocumentListAdjuster adjuster)
        {
            var table = outcomeStamps?.Data?.Tables.Count > 0 ? outcomeStamps.Data.Tables[0] : null;
            return table?.Columns is { Count: > 0 } &&
                   table.Columns.Contains("stamp") &&
                   (table.Columns.Contains(adjuster.CloseCode) ||
                    (!string.IsNullOrEmpty(adjuster.CloseCodeUnique) &&
                     table.Columns.Contains(adjuster.CloseCodeUnique)));
        }

        /// <summary>
        /// Runs up to three loads at the same time: stamps with the start of the no-cache load,
        /// copying of cached records, and loading of new records. With stamps already in hand, the
        /// missing links are found first, so only those records load fresh while cached ones are
        /// copied. Without stamps, links stay null and everything loads fresh.
        /// </summary>
        private async Task<Tuple<DocumentListOutcome, DocumentListOutcome, Task<DocumentListOutcome>>> LoadDataAndLinksAsync(
            CommandArguments arguments,
            DocumentListIdentifier identifier,
            string mergingColumn,
            DocumentListAdjuster dataAdjuster,
            DocumentListOutcome preOutcomeStamps,
            CancellationToken cancellationToken)
        {
            DocumentListOutcome outcome = null, outcomeStamps = null;
            Task<DocumentListOutcome> taskNoCache = null;

            using (var internalCts = new CancellationTokenSource())
            {
                var internalToken = internalCts.Token;
                using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(internalToken, cancellationToken))
                {
                    var linkedToken = linkedCts.Token;

                    var tasks = new List<Task>();

                    // The stamps load runs on the linked token. The no-cache load it starts gets
                    // the outer token, so it can outlive this method.
                    var taskStamps = LoadStampsAndNocacheRecordsAsync(arguments, identifier,
                        SessionData.CacheTables.LinksTableName,
                        SessionData.CacheTables.GetNocacheTable(),
                        mergingColumn, dataAdjuster, preOutcomeStamps, linkedToken, cancellationToken);
                    tasks.Add(taskStamps);

                    List<int> links = null;
                    if (HasStamps(preOutcomeStamps, dataAdjuster))
                    {
                        try
                        {
                            // An identifier with no columns gets just its close code, which
                            // changes the identifier the caller passed in.
                            if (identifier.FilterData.Columns is null || identifier.FilterData.Columns.Length == 0)
                                identifier.FilterData.Columns = new[] { identifier.FilterData.CloseCode };
                            links = await CacheAdapter.GetMissingLinksAsync(CacheArguments, SessionData.CacheTables, SessionData.CacheInfo, dataAdjuster, identifier.FilterData.Columns, cancellationToken).ConfigureAwait(false);
                        }
                        catch
                        {
                            internalCts.Cancel();
                            throw;
                        }

                        var taskCache = CacheAdapter.CopyCachedRecordsAsync(CacheArguments, SessionData.CacheTables, SessionData.DataAdjuster.KeyColumns, dataAdjuster, linkedToken);
                        tasks.Add(taskCache);

                    }
                    var taskData = LoadRecordsNewAsync(arguments, identifier,
                                        mergingColumn, dataAdjuster, preOutcomeStamps, links, linkedToken);
                    tasks.Add(taskData);


                    // Any failure cancels the internal source and is rethrown, which stops the
                    // loads still running.
                    while (tasks.Any())
                    {
                        try
                        {
                            var task = await Task.WhenAny(tasks).ConfigureAwait(false);
                            tasks.Remove(task);
                            await task.ConfigureAwait(false);
                        }
                        catch
                        {
                            internalCts.Cancel();
                            throw;
                        }
                    }


                    {
                        // All tasks have completed successfully by now, so Result does not block.
                        outcome = taskData.Result;
                        (outcomeStamps, taskNoCache) = taskStamps.Result;
                    }
                }
            }
            return Tuple.Create(outcome, outcomeStamps, taskNoCache);
        }

        /// <summary>
        /// Does nothing when the adapter reports no flush is needed. Otherwise it resets the
        /// session event so a cleanup waits, and posts the flush to the broker: concurrent-queued
        /// with deferred processing, plain deferred without it. The event is set again in finally
        /// on every exit, including the early return. The event may be missing if CleanAsync has
        /// already removed it.
        /// </summary>
        private async Task SaveToCacheAsync(DocumentListAdjuster dataAdjuster, CancellationToken cancellationToken)
        {
            s_syncEvents.TryGetValue(SessionData.DataGuid, out var syncEvent);
            try
            {
                try
                {
                    var useDeferredProcessing = SessionData.UseDeferredProcessing;
                    var needsFlush = await CacheAdapter.CheckFlushToCacheAsync(CacheArguments, SessionData.CacheTables, cancellationToken).ConfigureAwait(false);
                    if (!needsFlush)
                        return;

                    if (syncEvent != null)
                    {
                        await syncEvent.ResetAsync(cancellationToken);
                    }

                    var appId = CacheArguments.ClientAppId.ToString();
                    // The session object is captured now. The deferred-processing flag returned by
                    // the broker lands on the session that started the flush, even if SessionData
                    // has been replaced since.
                    var sessionData = SessionData;
                    // The lambda reads CacheArguments and SessionData when the broker runs it, not
                    // at posting time.
                    var (hasDeferredProcessing, _) = await m_broker.PostAsync<EmptyResult>(this,
                        () => SaveToCacheAsync(CacheArguments, SessionData.CacheTables, SessionData.CacheInfo, dataAdjuster, useDeferredProcessing, cancellationToken),
                        useDeferredProcessing ? WorkerCallMode.DeferredConcurrentQueued : WorkerCallMode.Deferred,
                        appId, UserName, false, false, cancellationToken
                        ).ConfigureAwait(false);

                    sessionData.HasDeferredProcessing = hasDeferredProcessing;
                }
                catch (Exception ex)
                {
                    m_loggerFactory.CreateLogger<ListCacheService<TAdapter, TIdentifier, TOutcome>>().LogError(ex, "Ошибка сброса сеансовых данных в кэш");
                    throw;
                }
            }
            finally
            {
                if (syncEvent != null)
                {
                    await syncEvent.SetAsync(cancellationToken);
                }
            }
        }

        /// <summary>
        /// The broker runs this when the deferred flush executes. Errors are logged and rethrown.
        /// </summary>
        public async Task<Allabex.Core.DomainObjects.Results.EmptyResult> SaveToCacheAsync(
            CommandArguments arguments,
            CacheTables cacheTables,
            CacheInfo cacheInfo,
            DocumentListAdjuster dataAdjuster,
            bool concurrent,
            CancellationToken cancellationToken)
        {
            try
            {
                return await CacheAdapter.SaveToCacheAsync(arguments, cacheTables, cacheInfo, dataAdjuster, concurrent, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                m_loggerFactory.CreateLogger<ListCacheService<TAdapter, TIdentifier, TOutcome>>().LogError(ex, "Сохранение данных в кэш");
                throw;
            }
        }

        /// <summary>
        /// The no-cache schema is stored before the first await, so a caller that does not await
        /// still sees it set. The description is then saved against the global cache table.
        /// </summary>
        public async Task SaveNonCachedDescAsync(DocumentListOutcome outcome, CancellationToken cancellationToken)
        {
            SessionData.TableSchemaNoCache = outcome.DataSchema[0];
            await CacheAdapter.SaveNonCachedDescAsync(CacheArguments, outcome, SessionData.CacheInfo, SessionData.CacheTables.GlobalCacheTableName, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Changes the identifier and the arguments it is given, so callers pass copies. The column
        /// list is the no-cache columns, with "nocache" put first unless it already leads, compared
        /// without case. For example, [A, B] becomes [nocache, A, B]. Without a links table, links
        /// and mode are cleared; with one, links are read from its close code column.
        /// </summary>
        private async Task<DocumentListOutcome> LoadNoCacheRecordsAsync(CommandArguments arguments, CommandArguments cacheArguments, DocumentListIdentifier identifier, string tableName, string linksTableName, string mergingColumn, IDataAdjuster dataAdjuster, CancellationToken cancellationToken)
        {
            var columns = identifier.FilterData.NoCacheColumns.ToList();
            if (!columns[0].Equals("nocache", StringComparison.OrdinalIgnoreCase))
                columns.Insert(0, "nocache");

            identifier.FilterData.Columns = columns.ToArray();
            identifier.FilterData.NoCacheColumns = null;
            identifier.FilterData.Mode = "list";
            identifier.Values = null;
            identifier.UseSearchFilter = false;
            identifier.UseOrderedLinks = false;

            var closeCode = identifier.FilterData.CloseCode;
            if (string.IsNullOrEmpty(linksTableName))
            {
                identifier.Links = null;
                identifier.FilterData.Mode = null;
            }
            else
            {
                var outcomeLinks = new DocumentListOutcome();
                await outcomeLinks.ReadAsync(cacheArguments.ConnectionSettings, true, linksTableName, cancellationToken).ConfigureAwait(false);
                identifier.Links = outcomeLinks.ToDataTable().Rows.Cast<DataRow>().Select(row => row[closeCode].ToString()).ToList();
            }

            arguments.Arguments = new object[] { identifier };

            var outcome = await m_dataLoaderModel.LoadOutcomeAsync(
                    arguments,
                    CacheAdapter,
                    tableName,
                    mergingColumn,
                    dataAdjuster,
                    cancellationToken: cancellationToken).ConfigureAwait(false);

            return outcome;
        }


        /// <summary>
        /// Changes the identifier and arguments it is given: the mode becomes CACHE before the copy
        /// into the given table, and callers pass copies.
        /// </summary>
        private async Task<DocumentListOutcome> LoadStampsAsync(
            CommandArguments arguments,
            ListCacheAdapter cacheAdapter,
            DocumentListIdentifier identifier,
            string tableName,
            DocumentListAdjuster dataAdjuster,
            CancellationToken cancellationToken)
        {
            identifier.FilterData.Mode = DocumentListModes.CACHE;
            arguments.Arguments = new object[] { identifier };

            var outcome = await m_dataLoaderModel.CopyDataAsync(
                    arguments,
                    cacheAdapter,
                    tableName,
                    true,
                    true,
                    dataAdjuster,
                    cancellationToken).ConfigureAwait(false);

            return outcome;
        }

        /// <summary>
        /// Adds to the main schema and its first DataTable each no-cache column the schema lacks,
        /// typed from the no-cache table. Existing keys are skipped. For example, main [A, B] with
        /// no-cache [nocache, C] gains nocache and C. It does nothing when the no-cache outcome has
        /// no schema.
        /// </summary>
        internal static void MergeSchemas(
            ISchemableRelationalOutcome outcomeNocache,
            ISchemableRelationalOutcome outcome)
        {
            if (outcomeNocache?.DataSchema is not { Count: > 0 })
                return;

            var tableSchemaNocache = outcomeNocache.DataSchema[0];
            var tableNocache = outcomeNocache.Data.Tables[0];

            var tableSchema = outcome.DataSchema[0];
            var table = outcome.Data.Tables[0];

            foreach (var (key, value) in tableSchemaNocache.Columns)
            {
                if (tableSchema.Contains(key))
                    continue;
                tableSchema.Columns.Add(key, value);
                table.Columns.Add(key, tableNocache.Columns[key].DataType);
            }
        }

        /// <summary>
        /// Returns false without touching the adapter unless the cache database is PostgreSQL.
        /// </summary>
        public async Task<bool> InitializeAsync(
            CancellationToken cancellationToken = default)
        {
            if (CacheArguments.DataSourceType != DataSourceTypes.Postgre)
                return false;
            await CacheAdapter.InitializeAsync(CacheArguments, cancellationToken).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Connects through the cache arguments, but identifies the cache by the source's server,
        /// database and user plus the object code.
        /// </summary>
        private async Task<CacheInfo> PrepareCacheAsync(
           CommandArguments arguments,
            CommandArguments argsCache,
            DocumentListIdentifier identifier,
            string sessionId,
            bool checkCacheExists,
            CancellationToken cancellationToken = default)
        {
            return await CacheAdapter.PrepareCacheAsync(
                argsCache,
                arguments.ConnectionSettings.Server,
                arguments.ConnectionSettings.DataBase,
                arguments.ConnectionSettings.UserName,
                identifier.ObjectCode,
                sessionId,
                checkCacheExists,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Очистка сеанса. Вызывается перед загрузкой нового списка при повторном использовании сессии.
        /// </summary>
        public async Task CleanAsync(
            CancellationToken cancellationToken = default)
        {
            // Clears session state at once, while finalization runs in the background. The values
            // the background needs are captured first, because the fields are cleared before it
            // runs. The session's event is removed so no new flush can find it.
            if (SessionData.DataGuid != Guid.Empty && SessionData.DbSchema != null)
            {
                var args = CacheArguments;

                var cacheInfo = SessionData.CacheInfo;
                var sessionId = SessionData.SessionId;
                var useDeferredProcessing = SessionData.UseDeferredProcessing;
                var userName = UserName;
                s_syncEvents.TryRemove(SessionData.DataGuid, out var syncEvent);

                _ = Task.Run(async () =>
                {
                    try
                    {
                        // The wait is 10 seconds with deferred processing and 20 minutes without.
                        // After a timeout, a session without deferred processing is not finalized;
                        // one with it is finalized anyway.
                        var timeInterval = useDeferredProcessing
                            ? TimeSpan.FromSeconds(10)
                            : TimeSpan.FromMinutes(20);

                        if (syncEvent != null)
                        {
                            var delayTask = Task.Delay(timeInterval, cancellationToken);
                            var task = await Task.WhenAny(syncEvent.WaitAsync(cancellationToken), delayTask);
                            // Cancellation during the wait surfaces as an exception, which the
                            // handler below logs instead of finalizing.
                            cancellationToken.ThrowIfCancellationRequested();
                            if (task == delayTask && !useDeferredProcessing)
                                return;
                        }

                        var appId = args.ClientAppId.ToString();
                        await m_broker.PostAsync<EmptyResult>(this,
                            () => FinalizeSessionAsync(args, cacheInfo, sessionId, useDeferredProcessing, cancellationToken),
                            useDeferredProcessing ? WorkerCallMode.DeferredConcurrentQueued : WorkerCallMode.Deferred,
                            appId, userName, true, false, cancellationToken
                            ).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        m_loggerFactory.CreateLogger<ListCacheService<TAdapter, TIdentifier, TOutcome>>().LogError(ex, "Очистка сеанса");
                    }
                }, cancellationToken);
            }

            // After this, the data readers throw until a new LoadAsync. The session id, filter,
            // sort and column settings remain.
            SessionData.TableSchemaNoCache = null;
            SessionData.TableSchemaMarked = null;
            SessionData.TableSchema = null;
            SessionData.CacheTables = null;
            SessionData.DataGuid = Guid.Empty;
            SessionData.CacheInfo = null;




            // The method has no awaited work of its own; it completes here.
            await Task.CompletedTask;
        }


        /// <summary>
        /// The broker runs this when finalization executes. It passes the captured session values
        /// straight to the adapter.
        /// </summary>
        public async Task<EmptyResult> FinalizeSessionAsync(
             CommandArguments arguments,
             CacheInfo cacheInfo,
             string sessionId,
             bool concurrent,
             CancellationToken cancellationToken
             )
        {
            return await CacheAdapter.FinalizeSessionAsync(arguments, cacheInfo, sessionId, concurrent, cancellationToken);
        }

        /// <summary>
        /// Delegates to the adapter with the cache arguments and the given validity period.
        /// </summary>
        public async Task CleanAllAsync(TimeSpan validityPeriod, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.CleanAllAsync(CacheArguments, validityPeriod, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The outer task completes after the version increase. The inner task is the broker post
        /// of DeleteCacheAsync, handed back unawaited. Its faults are logged by a continuation.
        /// When the adapter returns no object ids, no deletion is posted and null is returned.
        /// </summary>
        public async Task<Task> ResetCacheAsync(
            string server,
            string database,
            string[] objects,
            CancellationToken cancellationToken = default)
        {

            var objectsIds = (await CacheAdapter.IncreaseCacheVersionAsync(CacheArguments, server, database, null, objects, cancellationToken).ConfigureAwait(false));
            if (objectsIds is null)
                return null;
            var appId = CacheArguments.ClientAppId.ToString();
            Task<Tuple<bool, Task<EmptyResult>>> task = m_broker.PostAsync<EmptyResult>(this,
                        () => DeleteCacheAsync(CacheArguments, server, database, objectsIds, cancellationToken),
                        WorkerCallMode.DeferredConcurrent,
                        appId, UserName, false, false, cancellationToken
                        );

            task.ContinueWith((Task<Tuple<bool, Task<EmptyResult>>> t, object s) =>
            {
                if (t.IsFaulted)
                {
                    m_loggerFactory.CreateLogger<ListCacheService<TAdapter, TIdentifier, TOutcome>>().LogError(t.Exception, "Удаление устаревших версий");
                }
            }, null, TaskContinuationOptions.ExecuteSynchronously);
            return task;
        }

        /// <summary>
        /// Errors are logged and swallowed, so the deferred delete always reports an empty result.
        /// </summary>
        public async Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, string server, string database, int[] objects, CancellationToken cancellationToken)
        {
            try
            {
                return await CacheAdapter.DeleteCacheAsync(arguments, server, database, objects, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                m_loggerFactory.CreateLogger<ListCacheService<TAdapter, TIdentifier, TOutcome>>().LogError(ex, "Удаление устаревших версий");
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Returns false unless the cache database is PostgreSQL; otherwise the adapter decides.
        /// </summary>
        public async Task<bool> TrySetVersionAsync(
            string server,
            string database,
            string version,
            CancellationToken cancellationToken)
        {
            if (CacheArguments.DataSourceType != DataSourceTypes.Postgre)
                return false;
            return await CacheAdapter.TrySetVersionAsync(
                CacheArguments,
                server,
                database,
                version,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Passes null for the argument between database and token and returns the adapter's
        /// objects for that server and database.
        /// </summary>
        public async Task<Allabex.Core.DomainObjects.ListCacheObject[]> GetObjectsAsync(
            string server, string database,
            CancellationToken cancellationToken = default)
        {
            return await CacheAdapter.GetObjectsAsync(CacheArguments, server, database, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gives the service a new session identity and prepares cache info for the object. It
        /// checks for an existing cache unless the object is barred from cache mode. Only when a
        /// cache exists are its tables named and the stamps cleared for the given percentage. The
        /// no-cache table is reset again when no rows were affected.
        /// </summary>
        public async Task ClearCacheStampsAsync(
            int percentage,
            string objectCode,
            CommandArguments arguments,
            CancellationToken cancellationToken = default)
        {
            var identifier = new DocumentListIdentifier(objectCode);
            SessionData.DataGuid = Guid.NewGuid();
            SessionData.HasDeferredProcessing = false;
            SessionData.SessionId = "t" + Allabex.Utilities.ShortGuid.EncodeZBase32(SessionData.DataGuid);
            bool isCacheModeSupported = !s_objectCodesWithNoCacheSupport.Contains(identifier.ObjectCode);

            SessionData.CacheInfo = await PrepareCacheAsync(
                arguments,
                CacheArguments,
                identifier,
                SessionData.SessionId,
                isCacheModeSupported,
                cancellationToken)
                .ConfigureAwait(false);

            if (SessionData.CacheInfo.IsExists)
            {
                SessionData.CacheTables = new CacheTables(
                    arguments.DataSourceType,
                    SessionData.DbSchema,
                    SessionData.CacheInfo.VersionId,
                    SessionData.SessionId);
                SessionData.CacheTables.ResetNocacheTable();

                var rows = await CacheAdapter.ClearCacheStampsAsync(CacheArguments, percentage, SessionData.CacheTables, cancellationToken).ConfigureAwait(false);
                if (rows == 0)
                    SessionData.CacheTables.ResetNocacheTable();
            }
        }


        /// <summary>
        /// Applies the session filter when one is stored.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetDataAsync(
            long offset,
            int limit,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(offset, limit, SessionData.HasFilter,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the default column set recorded by LoadAsync.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetDataAsync(
            long offset,
            int limit,
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(SessionData?.Columns, offset, limit, withFilter, null,
                cancellationToken).ConfigureAwait(false);
        }

        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetDataAsync(
            string[] columns,
            long offset,
            int limit,
            bool withFilter,
            int? checkedValue,
            CancellationToken cancellationToken = default)
        {
            // The property pattern also catches a null SessionData, so every missing-session case
            // gives the same exception.
            if ((!(SessionData is { DataGuid: var guid } && guid != Guid.Empty)) ||
                SessionData.CacheTables is null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            return await CacheAdapter.GetDataAsync(
                CacheArguments,
                SessionData.TableSchema,
                SessionData.TableSchemaNoCache,
                columns,
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                withFilter,
                checkedValue,
                null,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                offset,
                limit,
                SessionData.ExLinks,
                cancellationToken).ConfigureAwait(false);
        }



        /// <summary>
        /// Reads the given record ids under the session filter when one is stored.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetDataAsync(
            string[] columns,
            long[] recordIds,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(columns, recordIds, SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Requires a live session and passes the record ids to the adapter with the session
        /// schemas and marking columns.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetDataAsync(
            string[] columns,
            long[] recordIds,
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables is null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            return await CacheAdapter.GetDataAsync(
            CacheArguments,
            SessionData.TableSchema,
            SessionData.TableSchemaNoCache,
            columns,
            SessionData.ColumnChecked,
            SessionData.ColumnCheckedOrder,
            withFilter,
            SessionData.CacheTables,
            SessionData.DataAdjuster,
            recordIds,
            SessionData.ExLinks,
            cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Requires a live session and selects rows by their integer links.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetDataByLinksAsync(
            string[] columns,
            int[] links,
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables is null)
            {
                throw new Exception("Нет сеансовых данных");
            }

            return await CacheAdapter.GetDataByLinksAsync(
                CacheArguments,
                SessionData.TableSchema,
                SessionData.TableSchemaNoCache,
                columns,
                withFilter,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                links,
                SessionData.ExLinks,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Requires a live session and resolves a record id from a link, a unique link value, or
        /// both.
        /// </summary>
        public async Task<long> GetRecordIdAsync(
            int? link,
            object linkUnique,
            CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables is null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            return await CacheAdapter.GetRecordIdAsync(
                CacheArguments,
                SessionData.TableSchema,
                SessionData.TableSchemaNoCache,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                link,
                linkUnique,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Both relation columns must be set; they come from the identifier's RelKey and RelUp at
        /// load time.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetBranchAsync(
            string[] columns,
            int? parentLink,
            bool withFilter,
            CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables is null)
            {
                throw new Exception("Нет сеансовых данных");
            }
            if (string.IsNullOrEmpty(SessionData.ColumnRelKey))
            {
                throw new Exception("Не определена ключевая колонка связи RelKey");
            }
            if (string.IsNullOrEmpty(SessionData.ColumnRelUp))
            {
                throw new Exception("Не определена колонка связи RelUp");
            }
            return await CacheAdapter.GetBranchAsync(
                CacheArguments,
                SessionData.TableSchema,
                SessionData.TableSchemaNoCache,
                columns,
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                SessionData.ColumnRelKey,
                SessionData.ColumnRelUp,
                withFilter,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                parentLink,
                SessionData.ExLinks,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Asks for checked rows (checked value 1) with -1 as offset and limit. The filter applies
        /// only when requested and the session has one.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetCheckedRecordsAsync(
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(null, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Same as the checked-records read, but returns only the close code column.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetCheckedLinksAsync(
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(new[] { SessionData.DataAdjuster.CloseCode }, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Adds the "OBJECT" column to the close code, matching the pairs that UpdateRecordsAsync
        /// builds from grouped links.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> GetCheckedLinks2Async(
            bool withFilter,
            CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(new[] { SessionData.DataAdjuster.CloseCode, "OBJECT" }, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Does not check for a live session first; it relies on the adapter when CacheTables is
        /// null.
        /// </summary>
        public async Task MarkRecordsAsync(DataTable tableMarked, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(
                CacheArguments,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                SessionData.ColumnChecked,
                tableMarked,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Checked and unchecked ids are applied together; the session filter state is passed
        /// along.
        /// </summary>
        public async Task MarkRecordsAsync(long[] checkedIds, long[] uncheckedIds, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(
                CacheArguments,
                SessionData.CacheTables,
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                checkedIds,
                uncheckedIds,
                SessionData.HasFilter,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Marks one record according to the given mode, with the session filter state.
        /// </summary>
        public async Task MarkRecordsAsync(long recordId, CheckingMode mode, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(
                CacheArguments,
                SessionData.CacheTables,
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                recordId,
                mode,
                SessionData.HasFilter,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Applies the session filter when one is stored.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> CalculateCheckedSummariesAsync(CancellationToken cancellationToken = default)
        {
            return await CalculateCheckedSummariesAsync(SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Requires summary columns and a checked column. Passing true here, where the plain
        /// summaries pass false, is what separates the two calculations.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> CalculateCheckedSummariesAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }

            if (string.IsNullOrEmpty(SessionData.ColumnChecked))
            {
                throw new Exception("Не определена колонка маркировки");
            }

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments,
                SessionData.TableSchema,
                SessionData.TableSchemaNoCache,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                SessionData.SummariesColumns.ToArray(),
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                true,
                withFilter,
                SessionData.ExLinks,
                cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Requires summary columns but not a checked column, and applies the session filter when
        /// one is stored.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> CalculateSummariesAsync(CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }


            return await CacheAdapter.CalculateSummariesAsync(CacheArguments,
                SessionData.TableSchema,
                SessionData.TableSchemaNoCache,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                SessionData.SummariesColumns.ToArray(),
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                false,
                SessionData.HasFilter,
                SessionData.ExLinks,
                cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Applies the session filter when one is stored.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> CalculateSummariesAsync
            (string[] columns, CancellationToken cancellationToken = default)
        {
            return await CalculateSummariesAsync(columns, SessionData.HasFilter, cancellationToken);
        }
        /// <summary>
        /// An empty column array is rejected like a null one.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> CalculateSummariesAsync
            (string[] columns, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (columns == null || columns.Length == 0)
            {
                throw new ArgumentNullException(nameof(columns));
            }

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments,
                SessionData.TableSchema,
                SessionData.TableSchemaNoCache,
                SessionData.CacheTables,
                SessionData.DataAdjuster,
                columns,
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                false,
                withFilter,
                SessionData.ExLinks,
                cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Uses the session's summary columns, which must exist.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> CalculateTotalsAsync(
           Dictionary<string, bool> groupingColumns,
           CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }

            return await CalculateTotalsAsync(groupingColumns,
                SessionData.SummariesColumns.ToArray(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Always applies the session filter when one is stored.
        /// </summary>
        public async Task<Allabex.Core.Data.DataSchema.SchemableRelationalOutcome> CalculateTotalsAsync(
            Dictionary<string, bool> groupingColumns, string[] sumColumns,
            CancellationToken cancellationToken = default)
        {

            return await CacheAdapter.CalculateTotalsAsync(CacheArguments,
           SessionData.TableSchema,
           SessionData.TableSchemaNoCache,
           SessionData.CacheTables,
           SessionData.DataAdjuster,
           groupingColumns,
           sumColumns,
           SessionData.ColumnChecked,
           SessionData.ColumnCheckedOrder,
           SessionData.HasFilter,
           SessionData.ExLinks,
           cancellationToken).ConfigureAwait(false);
        }


        /// <summary>
        /// Delegates to the adapter with the cache arguments.
        /// </summary>
        public async Task CleanDbAsync(CancellationToken cancellationToken)
        {
            await CacheAdapter.CleanDbAsync(CacheArguments, cancellationToken);
        }
    }
}
