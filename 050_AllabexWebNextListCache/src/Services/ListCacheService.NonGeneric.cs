/*
 * Runs one user's session over a cached copy of a document list. LoadAsync resets any earlier
 * session, asks the cache adapter for the current cache version and table names, and loads
 * records, stamps and non-cached columns in parallel tasks. It then builds the client table that
 * later filter, sort, paging, marking, summary and update calls read through the adapter. All
 * session state lives in SessionData, and the data access methods throw while it has no DataGuid
 * or CacheTables, so LoadAsync must run first. Two static collections are shared by all instances:
 * object codes found to lack stamps, and reset events that let a deferred cleanup wait for a
 * running cache flush.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.Data.Pg;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.MQ.Core;
using Allabex.MQ.Core.Interfaces;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainObjects.OutcomeFilters;
using Allabex.Utilities;
using Allabex.Webservice.Client.LongCommands;
using Allabex.Meta.Service;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.DbAccess;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.SqlFilter;

using Newtonsoft.Json;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.ListCache.Services
{
    /// <summary>
    /// Сервис работы со списком Documents из кэша
    /// </summary>
    public class ListCacheService : IWorker, IListCacheService
    {
        #region Fields

        /// <summary>
        /// Признак объектов, для которых выполняется переход на nocache только списка
        /// </summary>
        private static readonly ConcurrentBag<string> s_objectCodesWithNoCacheSupport = new ConcurrentBag<string>();

        /// <summary>
        /// Коллекция объектов синхронизации для обработки сеанса в отдельном потоке
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, AsyncAutoResetEvent> s_syncEvent = new ConcurrentDictionary<Guid, AsyncAutoResetEvent>();

        /// <summary>
        /// Фабрика обработчиков длительных операций
        /// </summary>
        private readonly Func<Type, LongCommandHandler> m_longCommandHandlerFactory;

        /// <summary>
        /// Used only to create a logger inside the catch paths: dropping temp tables, creating an
        /// empty records table, session cleanup, version deletion and saving to the cache.
        /// </summary>
        private readonly ILoggerFactory m_loggerFactory;

        /// <summary>
        /// Модель загрузки данных в единый контекст
        /// </summary>
        [NonSerialized]
        private readonly DataLoaderModel2 m_dataLoaderModel;

        /// <summary>
        /// Адаптер настроек
        /// </summary>
        [NonSerialized]
        private readonly SettingsAdapter m_settingsAdapter;

        /// <summary>
        /// Брокер сообщений
        /// </summary>
        [NonSerialized]
        private readonly Broker m_broker;

        #endregion

        #region Properties

        /// <summary>
        /// Сеансовые данные
        /// </summary>
        [JsonProperty]
        public ListCacheSessionData SessionData { get; private set; }

        /// <summary>
        /// Replaces the whole session state at once and passes its cache connection settings to the
        /// adapter that every cache call goes through. A null argument is rejected before any field
        /// changes.
        /// </summary>
        public void SetSessionData(ListCacheSessionData data)
        {
            this.SessionData = data ?? throw new ArgumentNullException(nameof(data));
            this.CacheAdapter?.SetConnectionSettings(data.CacheConnectionSettings);
        }

        /// <summary>
        /// Set by LoadAsync and ClearCacheStampsAsync as "t" followed by the z-base-32 form of
        /// DataGuid, so it changes on every new load.
        /// </summary>
        public string SessionId => this.SessionData.SessionId;

        /// <summary>
        /// Версия сервиса
        /// </summary>
        [JsonIgnore]
        public Version Version { get => new Version("1.0.0.513"); }

        /// <summary>
        /// Имя владельца сеанса
        /// </summary>
        [JsonIgnore]
        public string UserName => this.SessionData.UserName;

        /// <summary>
        /// Имя очереди для подключения сеанса работы со списком
        /// </summary>
        [JsonIgnore]
        public string QueueName => "listcache";

        /// <summary>
        /// Суффикс для подключения очереди (для использования в интеграциях с разными схемами/владельцами)
        /// </summary>
        [JsonIgnore]
        public string SubQueuePostfix => this.SessionData.DbSchema;

        [JsonIgnore]
        public string TaskName => null;

        [JsonIgnore]
        public bool Exclusive => true;

        /// <summary>
        /// Read from the adapter on each access rather than stored here. LoadAsync refuses to start
        /// while it is null.
        /// </summary>
        [JsonIgnore]
        public CommandArguments CacheArguments => this.CacheAdapter.Arguments;

        /// <summary>
        /// Also read straight from the adapter, so this service holds no settings of its own.
        /// </summary>
        public ListCacheSettings Settings => this.CacheAdapter.Settings;

        /// <summary>
        /// Адаптер кэша
        /// </summary>
        private ListCacheAdapter CacheAdapter { get; }

        #endregion

        #region Utils

        /// <summary>
        /// Handlers are attached to and removed from the data loader model's own event, so progress
        /// comes from the loads that model runs and nothing is stored in this service.
        /// </summary>
        public event EventHandler<LoadingProgressEventArgs> DataLoadingProgress
        {
            add => this.m_dataLoaderModel.DataLoadingProgress += value;
            remove => this.m_dataLoaderModel.DataLoadingProgress -= value;
        }

        /// <summary>
        /// Resolves the loader through the handler factory, keyed by the closed type
        /// DocumentListLoader2&lt;T&gt;, so each list adapter type T gets the handler registered
        /// for that type.
        /// </summary>
        private DocumentListLoader2<T> GetDataLoader<T>() where T : DocumentListAdapter
        {
            var adapter = typeof(DocumentListLoader2<>).MakeGenericType(typeof(T));
            return (DocumentListLoader2<T>)m_longCommandHandlerFactory(typeof(DocumentListLoader2<T>));
        }

        /// <summary>
        /// When the identifier has both requested columns and non-cached columns, the non-cached
        /// ones are removed case-insensitively from a JSON copy, so the caller's identifier keeps
        /// its columns and the cached load does not fetch them. For example, Columns [A, B, C] with
        /// NoCacheColumns [b] become [A, C]. In either branch the arguments end up with the
        /// identifier in first position.
        /// </summary>
        private static void NormalizeIndentifier<T>(ref CommandArguments arguments, ref DocumentListIdentifier identifier) where T : DocumentListAdapter
        {
            if (identifier.FilterData.Columns != null && identifier.FilterData.Columns.Length > 0 &&
                identifier.FilterData.NoCacheColumns != null && identifier.FilterData.NoCacheColumns.Length > 0)
            {
                identifier = identifier.JsonCopy();
                identifier.FilterData.Columns = identifier.FilterData.Columns.Except(identifier.FilterData.NoCacheColumns, StringComparer.OrdinalIgnoreCase).ToArray();
                // The ref parameters are reassigned, so the caller's local variables now point at
                // the copy and the new arguments object.
                arguments = new CommandArguments(arguments) { Arguments = [identifier] };
            }
           else if (arguments.Length == 0 || !ReferenceEquals(arguments[0], identifier))
                arguments = new CommandArguments(arguments) { Arguments = [identifier] };
        }

        /// <summary>
        /// Adds to the main outcome's first schema and first data table each non-cached column they
        /// lack, using the non-cached column's schema and data type, so the client receives one
        /// combined shape. A column present in both keeps the main outcome's definition. Nothing
        /// happens when the non-cached outcome has no schema. Only columns are merged; no row
        /// values are copied here.
        /// </summary>
        private static void AccommodateOutcomeNocacheDataSchema<T>(ISchemableRelationalOutcome outcomeNocache, ISchemableRelationalOutcome outcome) where T : DocumentListAdapter
        {
            if (outcomeNocache?.DataSchema == null || outcomeNocache.DataSchema.Count == 0)
                return;

            // Only the first schema and the first table of each outcome are used.
            var schemaNocache = outcomeNocache.DataSchema[0];
            var tableNocache = outcomeNocache.Data.Tables[0];
            var schema = outcome.DataSchema[0];
            var table = outcome.Data.Tables[0];

            foreach (var kvp in schemaNocache.Columns)
            {
                var column = kvp.Key;
                var columnSchema = kvp.Value;

                if (!schema.Contains(column))
                {
                    schema.Columns.Add(column, columnSchema);
                    // DataTable gives rows already in the table DBNull for the new column.
                    table.Columns.Add(column, tableNocache.Columns[column].DataType);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The cache adapter and the broker are required and rejected when null; the data loader
        /// model, settings adapter, handler factory and logger factory are stored without checks.
        /// SessionData starts as a fresh object, so getters such as SessionId and UserName can be
        /// read before any load.
        /// </summary>
        public ListCacheService(
            DataLoaderModel2 dataLoaderModel,
            SettingsAdapter settingsAdapter,
            ListCacheAdapter cacheAdapter,
            Broker broker,
            Func<Type, LongCommandHandler> longCommandHandlerFactory,
            ILoggerFactory loggerFactory)
        {
            this.m_dataLoaderModel = dataLoaderModel;
            this.m_settingsAdapter = settingsAdapter;
            this.CacheAdapter = cacheAdapter ?? throw new ArgumentNullException(nameof(cacheAdapter));
            this.m_broker = broker ?? throw new ArgumentNullException(nameof(broker));
            this.m_longCommandHandlerFactory = longCommandHandlerFactory;
            this.m_loggerFactory = loggerFactory;
            SessionData = new ListCacheSessionData();
        }

        #endregion

        #region Load list data 

        /// <summary>
        /// Starts a new session for one list and returns the first outcome, a task still loading
        /// non-cached columns (null when none is pending) and a task flushing the session to the
        /// cache (null when there are no stamps). There are three paths: a cache of the current
        /// version exists, so stamps come from its links table and only missing records are loaded;
        /// no valid cache but the object supports one, so records and stamps are loaded and local
        /// tables created; or the list is not cached and loads straight into the records-new table.
        /// </summary>
        public async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>> LoadAsync<T>(
            CommandArguments arguments,
            DocumentListIdentifier identifier,
            string clientId,
            bool awaitNocache = false,
            DocumentsListFilterObject objFilter = null,
            CancellationToken cancellationToken = default) where T : DocumentListAdapter
        {
            // Every path below writes into the cache database, so the session cannot start without
            // its connection arguments.
            if (CacheArguments == null)
                throw new Exception("Не определены параметры соединения с БД кэша");

            // Сброс сеанса
            if (SessionData.DataGuid != Guid.Empty && SessionData.DbSchema != null)
            {
                // Setting the old session's event wakes a cleanup started by an earlier CleanAsync
                // that may still be waiting on it, so that task goes on to post its finalisation
                // at once.
                if (s_syncEvent.TryGetValue(SessionData.DataGuid, out var syncEvent))
                    syncEvent.Set();// отменяем обработку отложенной очистки сеанса
                // The previous session is cleaned before DataGuid is replaced, because CleanAsync
                // reads DataGuid, CacheInfo and SessionId of the session being dropped.
                await CleanAsync(cancellationToken);
            }

            SessionData.ClientId = clientId;
            SessionData.UserName = arguments.ConnectionSettings.UserName;
            // The adjuster is built from the identifier's close codes; its MergingCode then gives
            // the column used to merge loaded records.
            SessionData.DataAdjuster = new DocumentListAdjuster(identifier.FilterData.CloseCode, identifier.FilterData.CloseCodeUnique);

            var mergingColumn = SessionData.DataAdjuster.MergingCode;

            // A new DataGuid per load keys the reset event in s_syncEvent and is the source of
            // SessionId.
            SessionData.DataGuid = Guid.NewGuid();

            // The event starts signalled, so a cleanup that waits on it before any flush begins
            // passes at once. SaveToCacheAsync resets it while a flush is posted and sets it again
            // afterwards.
            var syncEvent1 = new AsyncAutoResetEvent(true);
            s_syncEvent.TryAdd(SessionData.DataGuid, syncEvent1);

            SessionData.HasDeferredProcessing = false;

            SessionData.SessionId = "t" + ShortGuid.EncodeZBase32(SessionData.DataGuid);

            var loader = GetDataLoader<T>(); // сюда упакуются распакованные публичные свойства из arguments для загрузки списка

            // The loader itself reports whether this list is cached for the given arguments.
            var hasCache = ((DataLoader<DocumentListOutcome>)loader).IsCached(arguments);
            // True only when the loader reports a cache and the object code has not been recorded
            // as lacking stamps. It chooses the stamp-based branch below and tells
            // PrepareCacheAsync whether to check for an existing cache.
            var useNocache = hasCache && !s_objectCodesWithNoCacheSupport.Contains(identifier.ObjectCode);

            // инициализация кэша модуля
            var sessionData = SessionData;

            // CacheInfo.IsExists and VersionId returned here decide which branch runs and which
            // tables are named below.
            sessionData.CacheInfo = await PrepareCacheAsync(arguments, CacheArguments, identifier,
                sessionId: SessionData.SessionId, checkCacheExists: useNocache, cancellationToken).ConfigureAwait(false);
            // Table names depend on the data source type, the session schema, the cache version
            // and the session id, so they can only be built after CacheInfo is known.
            sessionData.CacheTables = new CacheTables(arguments.DataSourceType, SessionData.DbSchema, SessionData.CacheInfo.VersionId, SessionData.SessionId);
            // Переход на nocache в сеансе
            SessionData.CacheTables.ResetNocacheTable();

            // Загружаем список
            DocumentListOutcome outcome; // описатели
            DocumentListOutcome outcomeStamps = null; // срезы
            DocumentListOutcome outcomeNocache = null;
            Task<DocumentListOutcome> taskNocache = null; // загрузка некэшируемых колонок

            // Column names from the identifier are stored in case-fixed form, since later filter,
            // sort, marking and tree calls use these stored values rather than the identifier.
            SessionData.ColumnChecked = ColumnNameFixer.FixColumnNameCase(identifier.FilterData.ColumnChecked);
            SessionData.ColumnRelKey = ColumnNameFixer.FixColumnNameCase(identifier.RelKey);
            SessionData.ColumnRelUp = ColumnNameFixer.FixColumnNameCase(identifier.RelUp);

            // internalCts lets this method cancel work it has started when a later step fails,
            // while the linked token still follows the caller's cancellation.
            using (var internalCts = new CancellationTokenSource())
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(internalCts.Token, cancellationToken))
            {
                var linkedToken = linkedCts.Token;

                // после очистки сеанса
                try
                {
                    // A cache of the current version exists, so stamps are loaded first;
                    // LoadDataAndLinksAsync uses them to find which records are missing from the
                    // cache.
                    if (SessionData.CacheInfo.IsExists)// кэш актуальной версии
                    {
                        // Normalised first so the stamp and record loads below leave out the
                        // non-cached columns.
                        NormalizeIndentifier<T>(ref arguments, ref identifier);
                        // Stamps go into the session's links table. A JSON copy of the identifier
                        // and new arguments keep the cache-mode change made in LoadStampsAsync
                        // away from the identifier used afterwards.
                        outcomeStamps = await LoadStampsAsync<T>(new CommandArguments(arguments), CacheAdapter, identifier.JsonCopy(),
                            SessionData.CacheTables.LinksTableName, SessionData.DataAdjuster, cancellationToken).ConfigureAwait(false);
                        // A loader that returns no stamp column, or no close code column, cannot
                        // serve a cached list, and this is raised as a soft error.
                        if (!HasStamps(outcomeStamps: outcomeStamps, SessionData.DataAdjuster))
                            throw new SoftException($"Процедура загрузки списка {identifier.ObjectCode} не поддерживает mode=cache.\nОбратитесь к разработчику.");

                        (outcome, outcomeStamps, taskNocache) = await LoadDataAndLinksAsync<T>(arguments, identifier, mergingColumn,
                            dataAdjuster: SessionData.DataAdjuster, preOutcomeStamps: outcomeStamps, linkedToken).ConfigureAwait(false);
                        outcome.RestrictedRowCount = outcomeStamps.RestrictedRowCount;
                    }
                    else
                    {
                        // первое обращение или нет валидного кэша
                        SessionData.CacheTables.ResetCacheSessionTables();
                        // No valid cache, but the object supports one: records and stamps load
                        // together, and the session's links table is also used as the new links
                        // table.
                        if (useNocache)
                        {
                            NormalizeIndentifier<T>(ref arguments, ref identifier);
                            // The new links table name is set to the links table name, so the
                            // freshly written stamps serve as this session's new links.
                            SessionData.CacheTables.LinksNewTableName = SessionData.CacheTables.LinksTableName;

                            // загрузка метки, получение и запись срезов
                            (outcome, outcomeStamps, taskNocache) = await LoadDataAndLinksAsync<T>(arguments, identifier, mergingColumn,
                                dataAdjuster: SessionData.DataAdjuster, preOutcomeStamps: null, linkedToken).ConfigureAwait(false);
                            // Local cache tables are created only when the loader actually
                            // returned a stamp column with a close code column.
                            if (HasStamps(outcomeStamps: outcomeStamps, SessionData.DataAdjuster))
                            {
                                await CacheAdapter.CreateLocalTablesAsync(outcome, SessionData.CacheTables.GlobalCacheTableName,
                                    keyColumns: SessionData.DataAdjuster.KeyColumns, useLinks: true, SessionData.CacheInfo, cancellationToken).ConfigureAwait(false);
                            }
                            else
                            {
                                // Without stamps the object code is recorded, so later loads of
                                // this object skip the stamp path; debug builds do not record it.
                                // The bag adds again when several sessions reach this at once,
                                // which does not change the Contains checks.
                                outcomeStamps = null;
                                if (!ApplicationContext.Current.IsDebugBuild)// добавляем объект в список необрабатываемых
                                    s_objectCodesWithNoCacheSupport.Add(identifier.ObjectCode);
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                        }
                        else
                        {
                            // The list is not cached: the identifier is placed first in the
                            // arguments and the list loads straight into the records-new table,
                            // with no stamps.
                            if (arguments.Length == 0 || !ReferenceEquals(arguments[0], identifier))
                                arguments = new CommandArguments(arguments) { Arguments = [identifier] };
                            outcome = await m_dataLoaderModel.LoadOutcomeAsync(arguments, loader,
                                cacheAdapter: CacheAdapter,
                                SessionData.CacheTables.RecordsNewTableName, mergingColumn, SessionData.DataAdjuster, null, null, cancellationToken).ConfigureAwait(false);
                        }

                        // Without stamps the linked cache tables are reset, so later steps cannot
                        // copy old data from an earlier version.
                        if (!HasStamps(outcomeStamps: outcomeStamps, SessionData.DataAdjuster))
                        {
                            // сброс связанных таблиц, чтобы потом не скопировать старые данные
                            SessionData.CacheTables.ResetCacheTables();
                        }
                    }

                    // Cleared before the non-cached step, which may set TableSchemaNoCache again
                    // through SaveNonCachedDescAsync.
                    SessionData.TableSchema = null;
                    SessionData.TableSchemaNoCache = null;

                    // The non-cached columns load in their own task; the branch below chooses
                    // between waiting for it and returning an empty placeholder table for now.
                    if (taskNocache != null)
                    {
                        // With awaitNocache the first page's non-cached values are awaited here
                        // and taskNocache becomes null, so the caller gets no pending task.
                        if (awaitNocache)
                        {
                            outcomeNocache = await taskNocache.ConfigureAwait(false); // некэшируемый список 1-й страницы
                            taskNocache = null;
                        }
                        else
                        {
                            // Otherwise an empty table shaped by the saved description of the
                            // global cache table is built, so the first answer already carries the
                            // non-cached columns before their values arrive.
                            if (SessionData.CacheTables.GlobalCacheTableName != null)
                            {
                                // пустая таблица некэшируемых колонок
                                outcomeNocache = await CacheAdapter.GetEmptyNoCacheTableAsync(CacheArguments, identifier.FilterData.NoCacheColumns, SessionData.CacheTables,
                                    outcome, cancellationToken).ConfigureAwait(false);
                            }
                            else
                            {
                                outcomeNocache = null;
                            }

                            // если пустая таблица не сформирована, дожидаемся загрузки некэшируемых колонок
                            if (outcomeNocache == null)
                            {
                                // No placeholder could be built, because there is no global cache
                                // table or a requested column is missing from its description, so
                                // the load is awaited after all.
                                var outcome0 = await taskNocache.ConfigureAwait(false); // некэшируемый список 1-й страницы
                                taskNocache = null;
                                // A null result leaves outcomeNocache null and skips the merge
                                // below.
                                if (outcome0 != null)
                                    outcomeNocache = outcome0;
                            }
                        }

                        if (outcomeNocache != null)
                        {
                            // загрузка некэшируемых колонок уже успешно завершена
                            if (taskNocache != null && taskNocache.IsCompleted && !taskNocache.IsCanceled && !taskNocache.IsFaulted)
                            {
                                // If the task finished in the meantime, its real values replace
                                // the empty placeholder without any waiting.
                                outcomeNocache = taskNocache.Result;
                                taskNocache = null;
                            }

                            // Non-cached columns missing from the main outcome are added to its
                            // schema and table.
                            AccommodateOutcomeNocacheDataSchema<T>(outcomeNocache, outcome);
                            if (outcomeNocache.Data?.Tables.Count > 0)
                            {
                                SessionData.CacheTables.AssignNocacheTable();
                                // SaveNonCachedDescAsync sets TableSchemaNoCache before its first
                                // await, so the schema is already in place for the build below,
                                // even though the save itself is not awaited. It runs only when
                                // the values are here, not while the task is still pending.
                                if (taskNocache == null)
                                    SaveNonCachedDescAsync(outcomeNocache, cancellationToken);
                            }
                        }
                    }

                    // Falls back to the main outcome's first schema when nothing set it above.
                    if (sessionData.TableSchema == null)
                        sessionData.TableSchema = outcome.DataSchema[0];
                    // не обнаружен CLOSECODE_UNIQUE, чтобы отказаться от него при надобности в загрузке данных по ссылкам
                    if (!SessionData.TableSchema.Contains(SessionData.DataAdjuster.CloseCodeUnique))
                    {
                        // Clearing CloseCodeUnique changes the adjuster's MergingCode, so
                        // mergingColumn is read again.
                        SessionData.DataAdjuster.CloseCodeUnique = null;
                        mergingColumn = SessionData.DataAdjuster.MergingCode;
                    }

                    // фильтрация списка
                    if (objFilter != null)
                    {
                        // The client filter becomes SQL against the session schema and is joined
                        // to any existing condition with "and"; for example, condition "a = 1" and
                        // filter "b > 2" give "a = 1 and (b > 2)".
                        var filter = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType,
                            objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);

                        if (!string.IsNullOrEmpty(filter))
                            identifier.FilterData.FilterCondition = string.IsNullOrEmpty(identifier.FilterData.FilterCondition) ? filter : $"{identifier.FilterData.FilterCondition} and ({filter})";

                        // Filter columns are derived from the filtered property names only when
                        // the identifier did not give them.
                        if (identifier.FilterData.FilterColumns == null)
                            identifier.FilterData.FilterColumns = GetFilterColumns(objFilter.Filters.Select(f => f.Property), SessionData.TableSchema, SessionData.TableSchemaNoCache);
                    }

                    var filterCondition = identifier.FilterData.FilterCondition ?? string.Empty;
                    var filterColumns = identifier.FilterData.FilterColumns;
                    var sortColumn = ColumnNameFixer.FixColumnNameCase(identifier.ColumnCheckedOrder);

                    (SessionData.TableSchemaMarked, SessionData.RowsCount, SessionData.FilteredRowsCount) = await CacheAdapter.BuildClientDataTableAsync(
                        CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache,
                        SessionData.ColumnChecked, sortColumn, SessionData.ColumnRelKey, SessionData.ColumnRelUp,
                        identifier.FilterData.SortColumns, identifier.FilterData.DefaultSortColumns, filterCondition, filterColumns,
                        SessionData.CacheTables, SessionData.DataAdjuster, useCache: true, hasCache, rowsCount: 0, SessionData.CacheInfo, identifier.FilterData.ExLinks,
                        cancellationToken).ConfigureAwait(false);

                    // The build above returned the marked schema and the total and filtered row
                    // counts; the total is reported to the client.
                    outcome.AllRowsCount = SessionData.RowsCount;

                    // Column names of the first page are kept, so later GetDataAsync calls without
                    // a column list return the same columns.
                    SessionData.Columns = outcome.Data.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
                    // не применять сортировку первой страницы, если  по полю выделения она уже была отсортирована в sql (случай первого запроса)
                    SessionData.ColumnCheckedOrder = SessionData.TableSchemaMarked?.Contains(sortColumn) == true ? sortColumn : null;
                    // Filter, sort and link settings are stored so later filter, sort, update and
                    // paging calls rebuild from the same state.
                    SessionData.FilterColumns = filterColumns;
                    SessionData.FilterCondition = filterCondition;
                    SessionData.SortColumns = identifier.FilterData.SortColumns;
                    SessionData.DefaultSortColumns = identifier.FilterData.DefaultSortColumns;
                    SessionData.ExLinks = identifier.FilterData.ExLinks;
                    // Запись срезов

                    Task taskCache = null;
                    // The flush gets CancellationToken.None, so a cancelled request does not stop
                    // stamps being written to the cache; the task is returned to the caller rather
                    // than awaited.
                    if (HasStamps(outcomeStamps: outcomeStamps, SessionData.DataAdjuster))
                        taskCache = SaveToCacheAsync(SessionData.DataAdjuster, CancellationToken.None);

                    return Tuple.Create(outcome, taskNocache, taskCache);
                }
                catch
                {
                    // The non-cached load is started with this method's linked token, so
                    // cancelling here stops it too before the exception leaves.
                    internalCts.Cancel();
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the identifier's filter condition, filter columns and sort columns exactly as
        /// given.
        /// </summary>
        public async Task<int> FilterAndSortAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return await FilterAndSortInternalAsync(identifier.FilterData.FilterCondition, identifier.FilterData.FilterColumns, identifier.FilterData.SortColumns,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Null filter columns make the overload below derive them from the filter's property
        /// names.
        /// </summary>
        public async Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            return await FilterAndSortAsync(objFilter, filterColumns: null, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// When no filter columns are given, they are derived from those property names that appear
        /// in the cached or non-cached session schema.
        /// </summary>
        public async Task<int> FilterAndSortAsync(string filterCondition, IEnumerable<string> filterProperties, string[] filterColumns, Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            filterColumns ??= filterProperties != null ? GetFilterColumns(filterProperties, SessionData.TableSchema, SessionData.TableSchemaNoCache) : null;

            return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds SQL from the filter object and puts its InitFilter first with "and"; for example,
        /// InitFilter "x = 1" and filter "y = 2" give "x = 1 and (y = 2)". With a null filter
        /// object the condition is an empty string rather than null, so the stored filter is
        /// replaced by no filter.
        /// </summary>
        public async Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, string[] filterColumns, Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            filterColumns ??= !Utils.IsNullOrEmpty(objFilter) ? GetFilterColumns(objFilter.Filters.Select(f => f.Property), SessionData.TableSchema, SessionData.TableSchemaNoCache) : null;

            var filter = string.Empty;
            if (objFilter != null)
            {
                filter = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType,
                    objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);

                if (!string.IsNullOrEmpty(objFilter.InitFilter))
                    filter = string.IsNullOrEmpty(filter) ? objFilter.InitFilter : $"{objFilter.InitFilter} and ({filter})";
            }

            return await FilterAndSortInternalAsync(filter, filterColumns, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A null condition keeps the stored filter, filter columns and filtered count as they
        /// were, so only the sort changes.
        /// </summary>
        public async Task SortAsync(Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            await FilterAndSortInternalAsync(filterCondition: null, filterColumns: null, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Rebuilds the client table from the session cache with the given sort and reuses the
        /// stored total row count. A null condition leaves the stored filter, filter columns and
        /// filtered count untouched, while any non-null one, even empty, replaces them. Sort
        /// columns are stored after every successful build. Returns the filtered row count held in
        /// the session.
        /// </summary>
        internal async Task<int> FilterAndSortInternalAsync(string filterCondition, string[] filterColumns, Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables == null)
                throw new Exception("Нет сеансовых данных для фильтрации/сортировки");

            (_, _, int filteredRowsCount) = await CacheAdapter.BuildClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache,
                SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, SessionData.ColumnRelKey, SessionData.ColumnRelUp, sortColumns, SessionData.DefaultSortColumns,
                filterCondition ?? (string.IsNullOrEmpty(SessionData.FilterCondition) ? SessionData.FilterCondition : null),
                filterColumns, SessionData.CacheTables, SessionData.DataAdjuster, useCache: false, null, SessionData.RowsCount, SessionData.CacheInfo, SessionData.ExLinks,
                cancellationToken).ConfigureAwait(false);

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
        /// Packs the connection settings and the identifier into arguments for the overload below.
        /// </summary>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync<T>(ConnectionSettings connectionSettings,
            DocumentListIdentifier identifier, Tuple<long, int> page = null,
            CancellationToken cancellationToken = default) where T : DocumentListAdapter
        {
            var arguments = new CommandArguments(connectionSettings) { Arguments = [identifier] };
            return await UpdateRecordsAsync<T>(arguments, page, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Получает дифф грида через перезагрузку страницы слайса гридовых данных, индексы которой указаны в параметре page.
        /// После чего перекладывает данные на место страницы кэша полного списка.
        /// </summary>
        /// <returns>Тройка добавленных, удаленных и перепрошитых гридовых ключей</returns>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync<T>(CommandArguments arguments,
            Tuple<long, int> page = null,
            CancellationToken cancellationToken = default) where T : DocumentListAdapter
        {
            // Close codes are read once; the page comparison below checks them together with
            // record ids.
            var closeCode = SessionData.DataAdjuster.CloseCode;
            var closeCodeUnique = SessionData.DataAdjuster.CloseCodeUnique;
            bool hasCloseCodeUnique = !string.IsNullOrEmpty(closeCodeUnique);

            var identifier = (DocumentListIdentifier)arguments[0];

            // With neither links nor values there is nothing to reload, so null is returned before
            // the session is even checked.
            if (!((identifier.Links != null && identifier.Links.Count > 0) || (identifier.Values != null && identifier.Values.Count > 0)))
                return null;

            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables == null)
                throw new Exception("Нет сеансовых данных для обновления");

            // The page is read before reloading, so it can be compared with the same page
            // afterwards.
            DataTable cachedDataTable = null;

            // узнаём id и ключи записей на странице перед перезагрузкой
            if (page != null)
                cachedDataTable = await GetPageRecordsAsync().ConfigureAwait(false);

            // Temp tables are listed both here, to be dropped at the end, and in the session's
            // table list; a table stays in the session list when its drop fails.
            var tempTables = new List<string>();
            // Drops with CancellationToken.None so cleanup runs even after cancellation; failures
            // are logged and not thrown, so they do not replace the method's result or exception.
            async Task DropTablesAsync()
            {
                try
                {
                    await CacheAdapter.DropTablesAsync(CacheArguments, tempTables.ToArray(), CancellationToken.None).ConfigureAwait(false);
                    foreach (var el in tempTables)
                        SessionData.CacheTables.SessionTables.Remove(el);
                }
                catch (Exception ex)
                {
                    ILogger logger = m_loggerFactory.CreateLogger<ListCacheService>();
                    logger.LogError(ex, "Удаление таблиц");
                }
            }

            // загрузка записей во временные таблицы - для добавленных выделяется отдельный запрос
            var tempTable = SessionData.CacheTables.GetTempTableName();
            var tempDescTable = CacheTables.GetDescriptionTableName(tempTable);
            // The links table for a temp table is its name with "_lnk" appended.
            var tempLinksTable = $"{tempTable}_lnk";
            tempTables.AddRange([tempTable, tempDescTable, tempLinksTable]);
            SessionData.CacheTables.SessionTables.AddRange(tempTables);

            // The caller's column list is kept so the finally block can restore an empty one after
            // it is filled from the session schemas below.
            var filterColumns = identifier.FilterData.Columns;
            if (identifier.FilterData.Columns == null || identifier.FilterData.Columns.Length == 0)
            {
                if (SessionData.TableSchema == null)
                    throw new ArgumentNullException(nameof(identifier.FilterData.Columns), "Не определен состав колонок");
                // With no columns requested, every cached column is reloaded, followed by any
                // non-cached column not already listed.
                identifier.FilterData.Columns = SessionData.TableSchema.Columns.Keys.ToArray();
                if (SessionData.TableSchemaNoCache != null)
                {
                    // добавляем в список колонок nocache
                    var columns = new List<string>(identifier.FilterData.Columns);
                    columns.AddRange(SessionData.TableSchemaNoCache.Columns.Keys.Where(key => !columns.Contains(key)));
                    identifier.FilterData.Columns = columns.ToArray();
                }
            }

            try
            {
                // The records for the given links and values load into the temp table while the
                // links are written to the temp links table; the returned list holds the link
                // values that were written.
                var (outcomeLn, links) = await LoadDataByLinksAsync<T>(arguments, identifier, tempLinksTable, tempTable, cancellationToken).ConfigureAwait(false);

                // The checked column takes part only when the session has one, it was requested
                // and the loaded schema contains it.
                bool hasCheckedColuimn = !string.IsNullOrEmpty(SessionData.ColumnChecked)
                    && identifier.FilterData.Columns.Contains(SessionData.ColumnChecked, StringComparer.OrdinalIgnoreCase)
                    && outcomeLn.DataSchema[0].Contains(SessionData.ColumnChecked);

                var isMarked = false;
                if (hasCheckedColuimn)
                {
                    // A BIT_VALUE of "1" for this setting turns on keeping marks through the
                    // update; any other value or a missing one leaves isMarked false.
                    var enableSaveChecked = await DomainProxy.ExecuteAsync(
                        () => m_settingsAdapter.GetValue1Async(arguments, null, "NASTR_KEEP_RECORDS_MARKED", "BIT_VALUE", 0, TimeSpan.FromMinutes(1), cancellationToken),
                        cancellationToken).ConfigureAwait(false);
                    isMarked = enableSaveChecked?.Value == "1";
                }

                if (outcomeLn != null)
                {
                    // The adapter merges the temp rows into the session cache and returns the new
                    // total and filtered row counts.
                    var (rowsCount, filteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(CacheArguments, identifier.FilterData.Columns, outcomeLn.DataSchema[0],
                        tempTable, tempLinksTable, SessionData.CacheTables, SessionData.DataAdjuster, SessionData.ColumnChecked, isMarked,
                        SessionData.TableSchema, SessionData.TableSchemaNoCache,
                        SessionData.FilterCondition, SessionData.FilterColumns, SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
                    SessionData.RowsCount = rowsCount;
                    SessionData.FilteredRowsCount = filteredRowsCount;
                }
                // проверить, нуждается ли грид в дополнительных данных по ссылкам

                if (!string.IsNullOrEmpty(SessionData.GroupColumn))
                {
                    // GroupColumn may list several names separated by commas; each name is
                    // trimmed.
                    string[] columns;

                    if (SessionData.GroupColumn.Contains(','))
                        columns = SessionData.GroupColumn.Split(',').Select(c => c.Trim()).ToArray();
                    else
                        columns = [SessionData.GroupColumn];
                    // When values were given, "OBJECT" is added as a second close code column.
                    var closeCodes = identifier.Values?.Count > 0 ? new[] { SessionData.DataAdjuster.CloseCode, "OBJECT" } : new[] { SessionData.DataAdjuster.CloseCode };
                    // Looks up, from the temp links table, the further links that the grouping
                    // columns refer to.
                    var outcome9 = await CacheAdapter.GetLinksAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, closeCodes, columns,
                        SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, tempLinksTable, SessionData.CacheTables, SessionData.DataAdjuster, SessionData.ExLinks, cancellationToken).ConfigureAwait(false);

                    DocumentListIdentifier identifier2 = null;

                    // A second identifier is built from the rows found: for values each row gives
                    // the pair of its second and first column, and for links the first column.
                    if (outcome9.Data != null && outcome9.Data.Tables.Count > 0 && outcome9.Data.Tables[0].Columns.Count > 0)
                    {
                        identifier2 = identifier.JsonCopy();

                        if (identifier.Values?.Count > 0)
                        {
                            identifier2.Values = new List<string[]>();

                            foreach (DataRow r in outcome9.Data.Tables[0].Rows)
                                identifier2.Values.Add(new[] { r[1].ToString(), r[0].ToString() });
                        }

                        if (identifier.Links?.Count > 0)
                        {
                            identifier2.Links = new List<string>();

                            foreach (DataRow r in outcome9.Data.Tables[0].Rows)
                                identifier2.Links.Add(r[0].ToString());
                        }
                    }

                    // The second pass loads into its own temp tables, which join the same drop
                    // list.
                    if (identifier2?.Values?.Count > 0 || identifier2?.Links?.Count > 0)
                    {
                        var tempTable9 = SessionData.CacheTables.GetTempTableName();
                        var tempDescTable9 = CacheTables.GetDescriptionTableName(tempTable9);
                        var tempLinksTable9 = $"{tempTable9}_lnk";
                        tempTables.AddRange([tempTable9, tempDescTable9, tempLinksTable9]);
                        SessionData.CacheTables.SessionTables.AddRange([tempTable9, tempDescTable9, tempLinksTable9]);

                        var (outcomeLn9, links9) = await LoadDataByLinksAsync<T>(new CommandArguments(arguments) { Arguments = [identifier2] }, identifier2, tempLinksTable9, tempTable9, cancellationToken).ConfigureAwait(false);
                        if (outcomeLn9 != null)
                        {
                            var (rowsCount9, filteredRowsCount9) = await CacheAdapter.UpdateRecordsAsync(CacheArguments, identifier2.FilterData.Columns, outcomeLn9.DataSchema[0],
                            tempTable9, tempLinksTable9, SessionData.CacheTables, SessionData.DataAdjuster, SessionData.ColumnChecked, isMarked,
                            SessionData.TableSchema, SessionData.TableSchemaNoCache,
                            SessionData.FilterCondition, SessionData.FilterColumns, SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
                            // Counts from the second pass replace those of the first, since it
                            // updates the same session cache afterwards.
                            SessionData.RowsCount = rowsCount9;
                            SessionData.FilteredRowsCount = filteredRowsCount9;

                            // Links of both passes are united so the page comparison recognises
                            // every reloaded record.
                            if (links9 != null)
                                links = links.Union(links9).ToList();
                        }
                    }
                }

                // перенакладываем фильтры и сортировки для обновленного кэша, без этого не обработаются новые записи
                if (SessionData.SortColumns?.Length > 0)
                {
                    // Sorting and filtering are reapplied to the updated cache. The condition
                    // passed is null while a filter is active and empty text when not.
                    await CacheAdapter.BuildClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache,
                        SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, SessionData.ColumnRelKey, SessionData.ColumnRelUp, SessionData.SortColumns, SessionData.DefaultSortColumns,
                        SessionData.HasFilter ? null : string.Empty,
                        SessionData.FilterColumns,
                        SessionData.CacheTables, SessionData.DataAdjuster, useCache: false, null, SessionData.RowsCount, SessionData.CacheInfo, SessionData.ExLinks,
                        cancellationToken).ConfigureAwait(false);
                }


                DataTable updatedTable;
                // The page comparison runs only when a page was given and needs the snapshot taken
                // before the reload.
                if (page != null)
                {
                    var markedRecordRelocated = false;
                    var addedKeys = new List<long>();
                    var relocatedKeys = new List<long>();
                    var deletedKeys = new List<long>();

                    // после наложения флтров и сортировки получаем дифф
                    updatedTable = await GetPageRecordsAsync().ConfigureAwait(false);

                    // Compares the rows both snapshots share; for example, with 20 cached and 22
                    // updated rows, rows 0 to 19 are compared.
                    for (int i = 0; i < Math.Min(cachedDataTable.Rows.Count, updatedTable.Rows.Count); ++i)
                    {
                        DataRow rowCache = cachedDataTable.Rows[i];
                        DataRow rowUpdated = updatedTable.Rows[i];

                        // нумерация строк или id или маркеры закрывающих документов различаются - записей на странице переупорядочились, нужна полная перезагрузка
                        if (!rowCache[CacheAdapter.ColumnId].Equals(rowUpdated[CacheAdapter.ColumnId]) ||
                            !rowCache[closeCode].Equals(rowUpdated[closeCode]) ||
                            (hasCloseCodeUnique && !rowCache[closeCodeUnique].Equals(rowUpdated[closeCodeUnique])))
                        {
                            // A changed id or close code at any shared position ends the
                            // comparison; the method then drops its temp tables and returns null.
                            markedRecordRelocated = true;
                            break;
                        }

                        // An unchanged row whose close code was among the reloaded links goes into
                        // addedKeys.
                        if (links.Contains(rowUpdated[closeCode].ToString()))
                        {
                            long recordId = Convert.ToInt64(rowUpdated[CacheAdapter.ColumnId]);
                            addedKeys.Add(recordId);
                        }
                    }

                    if (!markedRecordRelocated)
                    {
                        // определяем добавленные
                        if (cachedDataTable.Rows.Count <= updatedTable.Rows.Count)
                        {
                            for (int i = cachedDataTable.Rows.Count; i < updatedTable.Rows.Count; ++i)
                            {
                                DataRow rowUpdated = updatedTable.Rows[i];
                                relocatedKeys.Add(Convert.ToInt64(rowUpdated[CacheAdapter.ColumnId]));
                            }
                        }
                        // определяем удаленные
                        else
                        {
                            for (int i = updatedTable.Rows.Count; i < cachedDataTable.Rows.Count; ++i)
                            {
                                DataRow rowCache = cachedDataTable.Rows[i];
                                deletedKeys.Add(Convert.ToInt64(rowCache[CacheAdapter.ColumnId]));
                            }
                        }

                        // Returns addedKeys, relocatedKeys and deletedKeys in that order; the
                        // finally block still restores the columns and drops the temp tables
                        // first.
                        return Tuple.Create(addedKeys.ToArray(), relocatedKeys.ToArray(), deletedKeys.ToArray());
                    }
                }
            }
            finally
            {
                // Restores the caller's empty column list after it was filled above.
                if (filterColumns == null || filterColumns.Length == 0)
                    identifier.FilterData.Columns = filterColumns;

                await DropTablesAsync().ConfigureAwait(false);
            }

            // Null here means no page was given or the page changed order and must be reloaded in
            // full.
            return null;



            // получает данные в странице кэша в таблице
            async Task<DataTable> GetPageRecordsAsync()
            {
                // Reads only the id and close code columns of the page at offset page.Item1 with
                // page.Item2 rows, applying the session filter when one is active.
                var outcome = await CacheAdapter.GetDataAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache,
                             columns: new[] { CacheAdapter.ColumnId, closeCode, closeCodeUnique },
                             columnChecked: null, columnCheckedOrder: null,
                             withFilter: SessionData.HasFilter,
                             checkedValue: null, mergingValue: null, SessionData.CacheTables,
                            SessionData.DataAdjuster, page.Item1, page.Item2, SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
                return outcome.Data.Tables[0];
            }
        }

        /// <summary>
        /// Writes the links to a temp links table and loads the records into a temp table at the
        /// same time. Each finished task is awaited as it completes; a failure cancels the other
        /// through internalCts and is rethrown. Returns the loaded outcome with the list of written
        /// links.
        /// </summary>
        private async Task<Tuple<DocumentListOutcome, List<string>>> LoadDataByLinksAsync<T>(CommandArguments arguments,
            DocumentListIdentifier identifier, string tmpLinksTableName, string tmpTableName,
            CancellationToken cancellationToken)
            where T : DocumentListAdapter
        {
            DocumentListOutcome outcome = null;
            List<string> links = null;
            using (var internalCts = new CancellationTokenSource())
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(internalCts.Token, cancellationToken))
            {
                var linkedToken = linkedCts.Token;

                var tasks = new List<Task>();

                // The schema of the session's close code column is passed with the values and
                // links to be written.
                var taskWriteLinks = CacheAdapter.WriteLinksAsync(
                    CacheArguments,
                    tmpLinksTableName,
                    SessionData.TableSchema[SessionData.DataAdjuster.CloseCode],
                    identifier.Values, identifier.Links,
                    cancellationToken: linkedToken);
                tasks.Add(taskWriteLinks);

                var taskData = m_dataLoaderModel.LoadOutcomeAsync(
                    arguments,
                    GetDataLoader<T>(),
                    cacheAdapter: CacheAdapter,
                    tmpTableName, SessionData.DataAdjuster.MergingCode, SessionData.DataAdjuster, null, null, linkedToken);
                tasks.Add(taskData);
                while (tasks.Any())
                {
                    try
                    {
                        var doneTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(doneTask);
                        if (doneTask == taskWriteLinks)
                            links = await taskWriteLinks;
                        else
                            await doneTask;
                    }
                    catch
                    {
                        internalCts.Cancel();
                        throw;
                    }
                }
                // Both tasks have completed by now, so Result does not block.
                outcome = taskData.Result;
            }
            return Tuple.Create<DocumentListOutcome, List<string>>(outcome, links);
        }

        /// <summary>
        /// Загружает записи списка и срезы, копирует записи из кэша и запускает загрузку некэшируемых колонок
        /// </summary>
        /// <returns>записи списка, срезы и задача загрузки некэшируемых колонок</returns>
        private async Task<Tuple<DocumentListOutcome, DocumentListOutcome, Task<DocumentListOutcome>>> LoadDataAndLinksAsync<T>(CommandArguments arguments,
            DocumentListIdentifier identifier, string mergingColumn,
            DocumentListAdjuster dataAdjuster,
            DocumentListOutcome preOutcomeStamps,
            CancellationToken cancellationToken) where T : DocumentListAdapter
        {
            DocumentListOutcome outcome;
            DocumentListOutcome outcomeStamps;
            Task<DocumentListOutcome> taskNocache;
            using (var internalCts = new CancellationTokenSource())
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(internalCts.Token, cancellationToken))
            {
                var linkedToken = linkedCts.Token;

                var tasks = new List<Task>();

                // Stamps, the copy of cached records and the records load run as parallel tasks.
                // The non-cached load inside receives the caller's token rather than this method's
                // linked token, so it can keep running after this method's token sources are
                // disposed.
                var taskStamps = LoadStampsAndNocacheRecordsAsync<T>(arguments, identifier, SessionData.CacheTables.LinksTableName,
                    SessionData.CacheTables.GetNocacheTable(), mergingColumn, dataAdjuster, preOutcomeStamps, linkedToken, cancellationToken);
                tasks.Add(taskStamps);

                List<int> links = null;
                // With stamps from an existing cache, cached records are not loaded again: missing
                // links are found first and passed to the records load.
                if (HasStamps(preOutcomeStamps, dataAdjuster))
                {
                    try
                    {
                        // At least one column is needed to find missing links, so the close code
                        // is used when none was requested; this changes the caller's identifier.
                        if (identifier.FilterData.Columns == null || identifier.FilterData.Columns.Length == 0)
                            identifier.FilterData.Columns = new[] { identifier.FilterData.CloseCode };

                        // ссылки записей, которых нет в кэше
                        links = await CacheAdapter.GetMissingLinksAsync(CacheArguments, SessionData.CacheTables, SessionData.CacheInfo, dataAdjuster,
                            identifier.FilterData.Columns, cancellationToken).ConfigureAwait(false);
                    }
                    catch
                    {
                        internalCts.Cancel();
                        throw;
                    }

                    // Cached records are copied into the session while the missing ones load.
                    var taskCopy = CacheAdapter.CopyCachedRecordsAsync(CacheArguments, SessionData.CacheTables, SessionData.DataAdjuster.KeyColumns, dataAdjuster, linkedToken);
                    tasks.Add(taskCopy);
                }

                // links is null without earlier stamps, which loads the whole list; an empty list
                // creates only an empty records-new table.
                var taskData = LoadRecordsNewAsync<T>(arguments, identifier, mergingColumn, dataAdjuster, preOutcomeStamps, links, linkedToken);
                tasks.Add(taskData);

                while (tasks.Any())
                {
                    try
                    {
                        var doneTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(doneTask);
                        await doneTask.ConfigureAwait(false);
                    }
                    catch
                    {
                        internalCts.Cancel();
                        throw;
                    }
                }

                // Results are read only after every task has completed without error.
                outcome = taskData.Result;
                (outcomeStamps, taskNocache) = taskStamps.Result;
            }
            return Tuple.Create(outcome, outcomeStamps, taskNocache);
        }

        /// <summary>
        /// Получает срезы и запускает загрузку некэшируемых колонок
        /// </summary>
        private async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>>> LoadStampsAndNocacheRecordsAsync<T>(CommandArguments arguments,
            DocumentListIdentifier identifier, string linksTableName, string nocacheTableName, string mergingColumn,
            DocumentListAdjuster dataAdjuster,
            DocumentListOutcome preOutcomeStamps,
            CancellationToken cancellationToken,
            CancellationToken cancellationTokenExternal) where T : DocumentListAdapter
        {
            // Stamps are loaded here only when the caller did not pass them in.
            var outcomeStamps = preOutcomeStamps ?? await LoadStampsAsync<T>(new CommandArguments(arguments), CacheAdapter, identifier.JsonCopy(),
                linksTableName, dataAdjuster, cancellationToken).ConfigureAwait(false);

            Task<DocumentListOutcome> taskNocache = null;
            // The non-cached load is started and not awaited; it is limited to the links table
            // only when stamps exist.
            if (HasNocacheColumns(identifier))
            {
                taskNocache = LoadNoCacheRecordsAsync<T>(new CommandArguments(arguments), CacheArguments, identifier.JsonCopy(), nocacheTableName,
                    HasStamps(outcomeStamps, dataAdjuster) ? linksTableName : null, mergingColumn, dataAdjuster, cancellationTokenExternal);
            }

            return Tuple.Create(outcomeStamps, taskNocache);
        }

        /// <summary>
        /// Получает данные для грида
        /// </summary>
        /// <param name="arguments">параметры запроса</param>
        /// <param name="identifier">описатель для загрузки/перегрузки списка</param>
        /// <param name="preOutcomeStamps">срезы загружаемых записей для кэша</param>
        /// <param name="links">ссылки записей для загрузки</param>
        /// <returns>описатель с данными таблиц списка</returns>
        private async Task<DocumentListOutcome> LoadRecordsNewAsync<T>(CommandArguments arguments,
            DocumentListIdentifier identifier, string mergingColumn,
            DocumentListAdjuster dataAdjuster,
            DocumentListOutcome preOutcomeStamps, List<int> links,
            CancellationToken cancellationToken = default) where T : DocumentListAdapter
        {
            CommandArguments arguments2;
            if (links != null)
            {
                // An empty list means every record is already cached, so only an empty records-new
                // table is created. If that fails, the error is logged and the code goes on to a
                // load with the empty link list.
                if (links.Count == 0)
                {
                    try
                    {
                        return await CacheAdapter.CreateEmptyRecordsTableAsync(CacheArguments, SessionData.CacheTables, dataAdjuster,
                       preOutcomeStamps, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        ILogger logger = m_loggerFactory.CreateLogger<ListCacheService>();
                        logger.LogError(ex, "Создание пустой таблицы records_new");
                    }
                }
                // The copy loads only the missing records, by integer links in list mode, without
                // non-cached columns, search filter, ordered links, values or string links.
                var tempIdentifier = identifier.JsonCopy();

                tempIdentifier.FilterData.Mode = "list";
                tempIdentifier.FilterData.NoCacheColumns = null;
                tempIdentifier.UseSearchFilter = false;
                tempIdentifier.UseOrderedLinks = false;
                tempIdentifier.Values = null;
                tempIdentifier.Links = null;
                tempIdentifier.IntLinks = links;

                arguments2 = new CommandArguments(arguments) { Arguments = [tempIdentifier] };
            }
            else
                arguments2 = arguments;

            // With links null, the original arguments load the full list into the records-new
            // table.
            return await m_dataLoaderModel.LoadOutcomeAsync(arguments2, GetDataLoader<T>(), cacheAdapter: CacheAdapter, SessionData.CacheTables.RecordsNewTableName,
                mergingColumn, dataAdjuster, null, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// True when the first table of the outcome has a "stamp" column and either the close code
        /// column or, when set, the unique close code column. A null outcome, or one without tables
        /// or columns, counts as having no stamps.
        /// </summary>
        private static bool HasStamps(DocumentListOutcome outcomeStamps, DocumentListAdjuster adjuster)
        {
            var table = outcomeStamps?.Data != null && outcomeStamps.Data.Tables.Count > 0 ? outcomeStamps.Data.Tables[0] : null;
            bool hasTableStamps = table != null && table.Columns.Count > 0 && table.Columns.Contains("stamp");
            bool hasCloseCode = hasTableStamps && (table.Columns.Contains(adjuster.CloseCode) || !string.IsNullOrEmpty(adjuster.CloseCodeUnique) && table.Columns.Contains(adjuster.CloseCodeUnique));
            return hasTableStamps && hasCloseCode;
        }

        private static bool HasNocacheColumns(DocumentListIdentifier identifier)
        {
            return identifier.FilterData.NoCacheColumns != null && identifier.FilterData.NoCacheColumns.Length > 0;
        }

        /// <summary>
        /// Loads only the non-cached columns, with "nocache" first: [X, Y] becomes [nocache, X, Y],
        /// while [NOCACHE, X] stays as it is because the check ignores case. The identifier passed
        /// in is changed in place, and callers give a JSON copy for that reason.
        /// </summary>
        private async Task<DocumentListOutcome> LoadNoCacheRecordsAsync<T>(CommandArguments arguments,
            CommandArguments cacheArguments,
            DocumentListIdentifier identifier, string tableName, string linksTableName, string mergingColumn,
            IDataAdjuster dataAdjuster,
            CancellationToken cancellationToken) where T : DocumentListAdapter
        {
            var columns = new List<string>(identifier.FilterData.NoCacheColumns);
            if (!columns[0].Equals("nocache", StringComparison.OrdinalIgnoreCase))
                columns.Insert(0, "nocache");
            identifier.FilterData.Columns = columns.ToArray();

            identifier.FilterData.NoCacheColumns = null;
            identifier.FilterData.Mode = "list";
            identifier.Values = null;
            identifier.UseSearchFilter = false;
            identifier.UseOrderedLinks = false;

            var closeCode = identifier.FilterData.CloseCode;

            // Without a links table the whole list is loaded and the mode is cleared. Otherwise
            // the links are read back from the cache table and restrict the load to those close
            // codes.
            if (string.IsNullOrEmpty(linksTableName))
            {
                identifier.Links = null;
                identifier.FilterData.Mode = null;
            }
            else
            {
                // загружаем ссылки на записи для фильтрации некэшируемых колонок
                var links = new DocumentListOutcome();
                await links.ReadAsync(cacheArguments.ConnectionSettings, true, linksTableName, cancellationToken).ConfigureAwait(false);
                identifier.Links = links.ToDataTable().Rows.Cast<DataRow>().Select(row => row[closeCode].ToString()).ToList();
            }

            // The arguments passed in are changed in place; callers create new ones for this call.
            arguments.Arguments = [identifier];

            return await m_dataLoaderModel.LoadOutcomeAsync(arguments, GetDataLoader<T>(),
                cacheAdapter: CacheAdapter, tableName, mergingColumn, dataAdjuster, null, null, cancellationToken).ConfigureAwait(false);
        }


        /// <summary>
        /// Получает срезы
        /// </summary>
        private async Task<DocumentListOutcome> LoadStampsAsync<T>(CommandArguments arguments,
            ListCacheAdapter cacheAdapter, DocumentListIdentifier identifier,
            string tableName, DocumentListAdjuster dataAdjuster,
            CancellationToken cancellationToken) where T : DocumentListAdapter
        {
            // Switches the identifier to cache mode and copies the loader's result into the given
            // table, keeping the connection and reading only. Callers pass a copied identifier and
            // new arguments because both are changed here.
            var loader = GetDataLoader<T>();
            identifier.FilterData.Mode = DocumentListModes.CACHE;
            arguments.Arguments = [identifier];
            return await m_dataLoaderModel.CopyDataAsync(arguments,
                cacheAdapter: cacheAdapter,
                loader,
                tableName,
                keepConnection: true, isReadOnly: true,
                adjuster: dataAdjuster,
                cancellationToken).ConfigureAwait(false);
        }

        #endregion

        #region Prepare cache

        /// <summary>
        /// Проверяет кэш и записи журнала
        /// </summary>
        /// <returns></returns>
        public async Task<bool> InitializeAsync(
            CancellationToken cancellationToken = default)
        {
            // Only PostgreSQL cache databases are initialised; any other type returns false
            // without calling the adapter.
            if (CacheArguments.DataSourceType != DataSourceTypes.Postgre)
                return false;

            await CacheAdapter.InitializeAsync(CacheArguments, cancellationToken).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Passes the list database's server, database and user name, together with the object code
        /// and session id, to the adapter.
        /// </summary>
        private async Task<CacheInfo> PrepareCacheAsync(CommandArguments arguments,
            CommandArguments argsCache,
            DocumentListIdentifier identifier,
            string sessionId,
            bool checkCacheExists,
            CancellationToken cancellationToken = default)
        {
            return await CacheAdapter.PrepareCacheAsync(argsCache, arguments.ConnectionSettings.Server, arguments.ConnectionSettings.DataBase,
                arguments.ConnectionSettings.UserName, identifier.ObjectCode, sessionId, checkCacheExists, cancellationToken).ConfigureAwait(false);
        }

        #endregion

        /// <summary>
        /// Clears the session at once and leaves the table cleanup to a background task. The task
        /// waits for a running cache flush to set the session's event, at most 10 seconds with
        /// deferred processing and 20 minutes without, then posts FinalizeSessionAsync to the
        /// broker. Values are copied to locals first because the session fields are cleared before
        /// the task runs.
        /// </summary>
        public async Task CleanAsync(CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid != Guid.Empty && SessionData.DbSchema != null)
            {
                var args = CacheArguments;
                var cacheInfo = SessionData.CacheInfo;
                var sessionId = SessionData.SessionId;
                var concurrent = SessionData.UseDeferredProcessing;
                var userName = UserName;

                // Removing the event means a later LoadAsync finds nothing to signal; the
                // background task keeps its own reference.
                s_syncEvent.TryRemove(SessionData.DataGuid, out var syncEvent);

                // Started without awaiting, so CleanAsync returns before the flush ends; errors
                // inside the task are logged, not thrown.
                Task.Run(async () =>
                {
                    // Не более 20 минут ожидаем освобождения сеанса для очистки или дожидаемся события о завершении обработки максимум 10s
                    try
                    {
                        // Deferred processing shortens the wait to 10 seconds; without an event
                        // the post happens at once.
                        var maxWaitingTime = concurrent ? TimeSpan.FromSeconds(10) : TimeSpan.FromMinutes(20);
                        if (syncEvent != null)
                        {
                            // The delay uses the caller's token, so cancellation ends the wait and
                            // throws on the next line, which the catch logs.
                            var taskDelay = Task.Delay(maxWaitingTime, cancellationToken);
                            // If the delay wins without deferred processing, nothing is posted for
                            // this session; with deferred processing the post goes ahead after 10
                            // seconds.
                            var awaited = await Task.WhenAny(syncEvent.WaitAsync(), taskDelay);
                            cancellationToken.ThrowIfCancellationRequested();
                            // просто выходим из потока, чтобы убрать зависание пула
                            if (awaited == taskDelay && !concurrent)
                                return;
                        }

                        // отправляем сообщение на задачу удаления кэша сеанса
                        await m_broker.PostAsync(this,
                            () => FinalizeSessionAsync(args, cacheInfo, sessionId, concurrent, cancellationToken),
                            concurrent ? WorkerCallMode.Write : WorkerCallMode.Copy, userName, true, false, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        ILogger logger = m_loggerFactory.CreateLogger<ListCacheService>();
                        logger.LogError(ex, "Очистка сеанса");
                    }
                }, cancellationToken);
            }

            // Cleared whether or not a session existed; afterwards the data methods throw until
            // LoadAsync runs again, because DataGuid is empty.
            SessionData.TableSchemaNoCache = null;
            SessionData.TableSchemaMarked = null;
            SessionData.TableSchema = null;
            SessionData.CacheTables = null;
            SessionData.DataGuid = Guid.Empty;
            SessionData.CacheInfo = null;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Runs when the broker processes the post from CleanAsync, with the values captured there,
        /// and hands them to the adapter.
        /// </summary>
        public async Task<EmptyResult> FinalizeSessionAsync(CommandArguments arguments, CacheInfo cacheInfo, string sessionId, bool concurrent,
            CancellationToken cancellationToken)
        {
            return await CacheAdapter.FinalizeSessionAsync(arguments, cacheInfo, sessionId, concurrent, cancellationToken);
        }

        /// <summary>
        /// Сброс таблиц кэша и задачи
        /// </summary>
        public async Task CleanAllAsync(TimeSpan validityPeriod,
            CancellationToken cancellationToken = default)
        {
            // The validity period is passed on unchanged.
            await CacheAdapter.CleanAllAsync(CacheArguments, validityPeriod, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Raises the cache version of the given objects, or of every object when none are given,
        /// then posts deletion of older versions to the broker. Returns the post task, whose
        /// failures are logged by a continuation, or null when no version was raised.
        /// </summary>
        public async Task<Task> ResetCacheAsync(string server, string database, string[] objects,
            CancellationToken cancellationToken = default)
        {
            var objectsIds = await CacheAdapter.IncreaseCacheVersionAsync(CacheArguments, server, database, null, objects, cancellationToken).ConfigureAwait(false);

            if (objectsIds == null)
                return null;

            // The ids returned by the version insert limit deletion to objects that actually got a
            // new version.
            var taskPost = m_broker.PostAsync(this,
                        () => DeleteCacheAsync(CacheArguments, server, database, objectsIds, cancellationToken),
                        WorkerCallMode.Delete, UserName, false, false, cancellationToken);

            // The continuation runs synchronously on completion and only logs faults; the returned
            // task still carries any exception.
            taskPost.ContinueWith((t, s) =>
            {
                if (t.IsFaulted)
                {
                    ILogger logger = m_loggerFactory.CreateLogger<ListCacheService>();
                    logger.LogError(t.Exception, "Удаление устаревших версий");
                }
            }, null, TaskContinuationOptions.ExecuteSynchronously);

            return taskPost;
        }

        /// <summary>
        /// Errors are logged and an empty result is returned, so a failed deletion completes
        /// normally for the broker.
        /// </summary>
        public async Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, string server, string database, int[] objects,
            CancellationToken cancellationToken)
        {
            try
            {
                return await CacheAdapter.DeleteCacheAsync(arguments, server, database, objects, cancellationToken);
            }
            catch (Exception ex)
            {
                ILogger logger = m_loggerFactory.CreateLogger<ListCacheService>();
                logger.LogError(ex, "Удаление устаревших версий");
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Versions exist only for PostgreSQL caches; other types return false.
        /// </summary>
        public async Task<bool> TrySetVersionAsync(string server, string database, string version,
            CancellationToken cancellationToken)
        {
            if (CacheArguments.DataSourceType != DataSourceTypes.Postgre)
                return false;

            return await CacheAdapter.TrySetVersionAsync(CacheArguments, server, database, version, cancellationToken).ConfigureAwait(false);
        }


        public async Task<ListCacheObject[]> GetObjectsAsync(string server, string database,
            CancellationToken cancellationToken = default)
        {
            return await CacheAdapter.GetObjectsAsync(CacheArguments, server, database, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Очищает срезы в кэше в пропорции percentage для версии списка объекта
        /// </summary>
        public async Task ClearCacheStampsAsync(int percentage, string objectCode, CommandArguments arguments,
            CancellationToken cancellationToken = default)
        {
            // Sets up a short-lived session only to find the current cache version of the object,
            // then resets stamps on that version's global links table in the given proportion. It
            // replaces DataGuid and SessionId without calling CleanAsync or registering a reset
            // event.
            var identifier = new DocumentListIdentifier(objectCode);

            SessionData.DataGuid = Guid.NewGuid();
            SessionData.HasDeferredProcessing = false;
            SessionData.SessionId = $"t{ShortGuid.EncodeZBase32(SessionData.DataGuid)}";
            var hasCache = !s_objectCodesWithNoCacheSupport.Contains(identifier.ObjectCode);
            SessionData.CacheInfo = await PrepareCacheAsync(arguments, CacheArguments, identifier, SessionData.SessionId,
                checkCacheExists: hasCache, cancellationToken).ConfigureAwait(false);
            // Nothing is cleared when no cache of the current version exists.
            if (SessionData.CacheInfo.IsExists)
            {
                SessionData.CacheTables = new CacheTables(arguments.DataSourceType, SessionData.DbSchema, SessionData.CacheInfo.VersionId, SessionData.SessionId);
                // Переход на nocache в сеансе
                SessionData.CacheTables.ResetNocacheTable();

                // очистка будет осуществляться только для таблиц актуальной версии
                if ((await CacheAdapter.ClearCacheStampsAsync(CacheArguments, percentage, SessionData.CacheTables, cancellationToken).ConfigureAwait(false)) == 0)
                    SessionData.CacheTables.ResetNocacheTable();   // если записей нет, пропорционально ничего не удаляем, просто обнуляем имя
            }
        }

        /// <summary>
        /// Resets the session's event while a flush is being posted and sets it again in finally,
        /// so a cleanup waiting in CleanAsync resumes after the post whether it succeeded or
        /// failed. Returns early when the adapter reports nothing to flush.
        /// </summary>
        private async Task SaveToCacheAsync(DocumentListAdjuster dataAdjuster,
            CancellationToken cancellationToken)
        {
            bool concurrent;

            s_syncEvent.TryGetValue(SessionData.DataGuid, out var syncEvent);

            try
            {
                // Read once so the call mode chosen below matches the value passed to the posted
                // work.
                concurrent = SessionData.UseDeferredProcessing;

                if (!await CacheAdapter.CheckFlushToCacheAsync(CacheArguments, SessionData.CacheTables, cancellationToken).ConfigureAwait(false))
                    return;

                // Reset only after the check passed, so a skipped flush never blocks a waiting
                // cleanup.
                syncEvent?.Reset();

                // Выполняем задачу сброса данных в кэш в фоновом режиме
                (SessionData.HasDeferredProcessing, _) = await m_broker.PostAsync(this,
                        () => SaveToCacheAsync(CacheArguments, SessionData.CacheTables, SessionData.CacheInfo, dataAdjuster, concurrent, cancellationToken),
                        concurrent ? WorkerCallMode.Write : WorkerCallMode.Copy, // WorkerCallMode.Copy - синхронная запись, WorkerCallMode.Write - асиинхронная
                        UserName, false, false,
                        cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the task LoadAsync returns as taskCache faults.
                ILogger logger = m_loggerFactory.CreateLogger<ListCacheService>();
                logger.LogError(ex, "Ошибка сброса сеансовых данных в кэш");
                throw;
            }
            finally
            {
                syncEvent?.Set();
            }
        }

        /// <summary>
        /// Called when the broker processes the post; adapter failures are logged and rethrown.
        /// </summary>
        public async Task<EmptyResult> SaveToCacheAsync(CommandArguments arguments, CacheTables cacheTables, CacheInfo cacheInfo, DocumentListAdjuster dataAdjuster, bool concurrent,
            CancellationToken cancellationToken)
        {
            try
            {
                return await CacheAdapter.SaveToCacheAsync(arguments, cacheTables, cacheInfo, dataAdjuster, concurrent, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ILogger logger = m_loggerFactory.CreateLogger<ListCacheService>();
                logger.LogError(ex, "Сохранение данных в кэш");
                throw;
            }
        }

        /// <summary>
        /// Sets TableSchemaNoCache synchronously from the first schema, which is read through a
        /// cast to List&lt;TableSchema&gt;, then saves the description under the global cache table
        /// name.
        /// </summary>
        public async Task SaveNonCachedDescAsync(DocumentListOutcome outcome, CancellationToken cancellationToken)
        {
            SessionData.TableSchemaNoCache = ((List<TableSchema>)outcome.DataSchema)[0];
            await CacheAdapter.SaveNonCachedDescAsync(CacheArguments, outcome, SessionData.CacheInfo, SessionData.CacheTables.GlobalCacheTableName, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A checkedValue of 1 selects marked rows; -1 is passed for both offset and limit. The
        /// filter applies only when asked for and when the session has one.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedRecordsAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(columns: null, offset: -1, limit: -1, withFilter: withFilter && SessionData.HasFilter, checkedValue: 1, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns only the close code column of the marked rows.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedLinksAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(columns: [SessionData.DataAdjuster.CloseCode], offset: -1, limit: -1, withFilter: withFilter && SessionData.HasFilter, checkedValue: 1, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the close code and "OBJECT" columns of the marked rows.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedLinks2Async(bool withFilter, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(columns: [SessionData.DataAdjuster.CloseCode, "OBJECT"], offset: -1, limit: -1,
                withFilter: withFilter && SessionData.HasFilter, checkedValue: 1, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Marks rows from a table of marks through the adapter, using the session's checked
        /// column.
        /// </summary>
        public async Task MarkRecordsAsync(DataTable tableMarked, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.CacheTables, SessionData.DataAdjuster, SessionData.ColumnChecked, tableMarked,
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Marks and unmarks rows by record id, keeping the session's order column and filter
        /// state.
        /// </summary>
        public async Task MarkRecordsAsync(long[] checkedIds, long[] uncheckedIds, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.CacheTables,
                SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, checkedIds, uncheckedIds, SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Changes the mark of one record in the given mode.
        /// </summary>
        public async Task MarkRecordsAsync(long recordId, CheckingMode mode, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.CacheTables,
                SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, recordId, mode, SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(CancellationToken cancellationToken = default)
        {
            return await CalculateCheckedSummariesAsync(withFilter: SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Both the summary columns and the checked column must be set; markedOnly limits the sums
        /// to marked rows.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
                throw new Exception("Не определены колонки для расчета");
            if (string.IsNullOrEmpty(SessionData.ColumnChecked))
                throw new Exception("Не определена колонка маркировки");

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, SessionData.CacheTables, SessionData.DataAdjuster,
                SessionData.SummariesColumns.ToArray(), SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, markedOnly: true, withFilter,
                SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sums the session's summary columns over all rows, with the session filter when active.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
                throw new Exception("Не определены колонки для расчета");

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, SessionData.CacheTables, SessionData.DataAdjuster,
                SessionData.SummariesColumns.ToArray(), SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, markedOnly: false, withFilter: SessionData.HasFilter,
                SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
        }

        public Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, CancellationToken cancellationToken = default)
        {
            return CalculateSummariesAsync(columns, SessionData.HasFilter, cancellationToken);
        }

        /// <summary>
        /// The columns are required here and replace the session's summary columns.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, bool withFilter,
            CancellationToken cancellationToken = default)
        {
            if (columns == null || columns.Length == 0)
                throw new ArgumentNullException(nameof(columns));

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, SessionData.CacheTables, SessionData.DataAdjuster,
                columns, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, markedOnly: false, withFilter,
                SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Totals use the session's summary columns, which must be set.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns, CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
                throw new Exception("Не определены колонки для расчета");

            return await CalculateTotalsAsync(groupingColumns, SessionData.SummariesColumns.ToArray(), cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns, string[] sumColumns, CancellationToken cancellationToken = default)
        {
            return await CacheAdapter.CalculateTotalsAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, SessionData.CacheTables, SessionData.DataAdjuster,
                groupingColumns, sumColumns, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, withFilter: SessionData.HasFilter,
                SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Applies the session filter when one is active.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(long offset, int limit, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(offset, limit, withFilter: SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> GetDataAsync(long offset, int limit, bool withFilter, CancellationToken cancellationToken = default)
        {
            // Uses the column list stored by LoadAsync; a null checkedValue reads rows regardless
            // of marks.
            return await GetDataAsync(columns: SessionData?.Columns, offset, limit, withFilter, checkedValue: null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads rows by offset and limit from the session cache, using the session's schemas, mark
        /// columns and links.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long offset, int limit, bool withFilter, int? checkedValue,
            CancellationToken cancellationToken = default)
        {
            if (SessionData == null || SessionData.DataGuid == Guid.Empty || SessionData.CacheTables == null)
                throw new Exception("Нет сеансовых данных");

            return await CacheAdapter.GetDataAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, columns,
                columnChecked: SessionData.ColumnChecked, columnCheckedOrder: SessionData.ColumnCheckedOrder, withFilter, checkedValue, mergingValue: null,
                SessionData.CacheTables, SessionData.DataAdjuster, offset, limit,
                SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long[] recordIds, CancellationToken cancellationToken = default)
        {
            return await GetDataAsync(columns, recordIds, withFilter: SessionData.HasFilter, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads rows by record id instead of by position.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long[] recordIds, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables == null)
                throw new Exception("Нет сеансовых данных");

            return await CacheAdapter.GetDataAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, columns,
                columnChecked: SessionData.ColumnChecked, columnCheckedOrder: SessionData.ColumnCheckedOrder, withFilter, SessionData.CacheTables, SessionData.DataAdjuster, recordIds, SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads rows by integer links, with the filter applied only when asked for.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataByLinksAsync(string[] columns, int[] links, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables == null)
                throw new Exception("Нет сеансовых данных");

            return await CacheAdapter.GetDataByLinksAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, columns, withFilter, SessionData.CacheTables,
                SessionData.DataAdjuster, links, SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The link and unique link value are passed to the adapter to find the record id in the
        /// session cache.
        /// </summary>
        public async Task<long> GetRecordIdAsync(int? link, object linkUnique, CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables == null)
                throw new Exception("Нет сеансовых данных");

            return await CacheAdapter.GetRecordIdAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, SessionData.CacheTables,
                SessionData.DataAdjuster, link, linkUnique, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Tree branches need both the RelKey and RelUp columns, which LoadAsync stored from the
        /// identifier.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetBranchAsync(string[] columns, int? parentLink, bool withFilter,
            CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == Guid.Empty || SessionData.CacheTables == null)
                throw new Exception("Нет сеансовых данных");

            if (string.IsNullOrEmpty(SessionData.ColumnRelKey))
                throw new Exception("Не определена ключевая колонка связи RelKey");
            if (string.IsNullOrEmpty(SessionData.ColumnRelUp))
                throw new Exception("Не определена колонка связи RelUp");

            return await CacheAdapter.GetBranchAsync(CacheArguments, SessionData.TableSchema, SessionData.TableSchemaNoCache, columns,
                columnChecked: SessionData.ColumnChecked, columnCheckedOrder: SessionData.ColumnCheckedOrder, SessionData.ColumnRelKey, SessionData.ColumnRelUp, withFilter,
                SessionData.CacheTables, SessionData.DataAdjuster, parentLink, SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
        }

        #region Utils

        /// <summary>
        /// Указанные колонки содержатся в кэшируемой либо в некзшируемой таблице сессии
        /// </summary>
        /// <param name="filterProperties"></param>
        /// <param name="tableSchema"></param>
        /// <returns>массив колонки, присутствующих в кэшиуемой или некэшируемой схеме всессии</returns>
        private string[] GetFilterColumns(IEnumerable<string> filterProperties, TableSchema tableSchema, TableSchema tableSchemaNoCache)
        {
            // Keeps, in schema order, the schema columns whose names appear in filterProperties,
            // cached schema first, with names case-fixed. The match uses exact string equality, so
            // property names must agree in case with the schema keys.
            var filterColumns = new List<string>();

            if (tableSchema != null)
            {
                filterColumns.AddRange(tableSchema.Columns.Keys.Where(column => filterProperties.Contains(column)).
                    Select(column => ColumnNameFixer.FixColumnNameCase(column)));
            }
            if (tableSchemaNoCache != null)
            {
                filterColumns.AddRange(tableSchemaNoCache.Columns.Keys.Where(column => filterProperties.Contains(column)).
                    Select(column => ColumnNameFixer.FixColumnNameCase(column)));
            }

            return [.. filterColumns];
        }
        #endregion
    }
}
