/*
 * ListCacheServiceSQLite keeps one list session in SessionData and sends all storage work to a
 * ListCacheSQLiteAdapter, keying each call by the string form of SessionData.DataGuid. LoadAsync
 * must run first: it starts a fresh session, loads the list through DataLoaderModel2 with a loader
 * made by the factory, then creates and builds the client table and records schema, filter, sort
 * and row counts. Filtering, sorting, paging, marking, summaries and totals then read those
 * session fields. UpdateRecordsAsync reloads changed records by links and can compare a page
 * before and after the update. CleanAsync drops the session table and clears DataGuid, and the
 * cache-management members do nothing or return fixed results.
 */
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.DomainObjects.Snapshots;
using Allabex.Core.Identifiers;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.OutcomeFilters;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainObjects.Snapshots;
using Allabex.Meta.Service;
using Allabex.Utilities;
using Allabex.Webservice.Client.LongCommands;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.DbAccess;
using Allabex.WebNext.ListCache.Helpers;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.SqlFilter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.ListCache.Services
{
    /// <summary>
    /// Holds no list data itself: the session fields in SessionData plus the adapter's tables keyed
    /// by DataGuid are the whole state, so one instance serves one list session at a time.
    /// </summary>
    public class ListCacheServiceSQLite : IListCacheService
    {
        #region FIELDS

        /// <summary>
        /// Fields marked NonSerialized and properties marked JsonIgnore are excluded from
        /// serialization; SessionData and Settings are the public properties left without
        /// JsonIgnore.
        /// </summary>
        [NonSerialized]
        private readonly DataLoaderModel2 m_dataLoaderModel;
        [NonSerialized]
        private readonly SettingsAdapter m_settingsAdapter;
        /// <summary>
        /// Given a handler type it returns a LongCommandHandler; GetDataLoader casts the result, so
        /// the factory must return an instance of exactly the requested loader type.
        /// </summary>
        private readonly Func<Type, LongCommandHandler> m_longCommandHandlerFactory;

        #endregion

        #region PROPERTIES

        [JsonIgnore]
        public Version Version => new Version("1.0.0.513");
        /// <summary>
        /// Never null after construction: the constructor creates an empty instance and
        /// SetSessionData rejects null.
        /// </summary>
        public ListCacheSessionData SessionData { get; private set; }
        /// <summary>
        /// Empty until LoadAsync assigns an id, since the constructor creates session data with no
        /// values set.
        /// </summary>
        public string SessionId => SessionData.SessionId;
        [JsonIgnore]
        public string UserName => SessionData.UserName;
        /// <summary>
        /// Queue name, sub-queue postfix, task name and the exclusive flag are fixed values that
        /// this class never reads itself.
        /// </summary>
        [JsonIgnore]
        public string QueueName => "listcache";
        [JsonIgnore]
        public string SubQueuePostfix => null;
        [JsonIgnore]
        public string TaskName => null;
        [JsonIgnore]
        public bool Exclusive => true;
        /// <summary>
        /// Both CacheArguments and Settings are read live from the adapter, so
        /// SetConnectionSettings on the adapter can change what later calls pass.
        /// </summary>
        [JsonIgnore]
        public CommandArguments CacheArguments => CacheAdapter.Arguments;
        public ListCacheSettings Settings => CacheAdapter.Settings;
        private ListCacheSQLiteAdapter CacheAdapter { get; }

        #endregion

        #region EVENTS

        /// <summary>
        /// Subscriptions go straight to the data loader model's event, so progress reported during
        /// LoadOutcomeAsync in LoadAsync and in the update reload reaches these handlers.
        /// </summary>
        public event EventHandler<LoadingProgressEventArgs> DataLoadingProgress
        {
            add { m_dataLoaderModel.DataLoadingProgress += value; }
            remove { m_dataLoaderModel.DataLoadingProgress -= value; }
        }

        #endregion

        public ListCacheServiceSQLite(DataLoaderModel2 dataLoaderModel, SettingsAdapter settingsAdapter, ListCacheSQLiteAdapter cacheAdapter, Func<Type, LongCommandHandler> longCommandHandlerFactory)
        {
            m_dataLoaderModel = dataLoaderModel;
            m_settingsAdapter = settingsAdapter;
            // Only the adapter is checked for null; the other dependencies are stored as given,
            // and the first use of a null one throws NullReferenceException.
            CacheAdapter = cacheAdapter ?? throw new ArgumentNullException(nameof(cacheAdapter));
            m_longCommandHandlerFactory = longCommandHandlerFactory;
            SessionData = new ListCacheSessionData();
        }

        /// <summary>
        /// Replaces the whole session, for example to resume one that was serialized. New cache
        /// connection settings are forwarded only when present; otherwise the adapter keeps its
        /// current connection.
        /// </summary>
        public void SetSessionData(ListCacheSessionData data)
        {
            SessionData = data ?? throw new ArgumentNullException(nameof(data));

            if (data.CacheConnectionSettings != null)
            {
                CacheAdapter?.SetConnectionSettings(data.CacheConnectionSettings);
            }
        }
        /// <summary>
        /// Throws InvalidCastException if the factory returns anything other than
        /// DocumentListLoader2&lt;T&gt;.
        /// </summary>
        private DocumentListLoader2<T> GetDataLoader<T>() where T : DocumentListAdapter => (DocumentListLoader2<T>)m_longCommandHandlerFactory(typeof(DocumentListLoader2<T>));

        /// <summary>
        /// Starts a new session and returns the loaded outcome as the first tuple item; the second
        /// and third items are always null here. Any earlier session values for guid, id, adjuster,
        /// schema, filter and sort are overwritten. The earlier client table is not dropped here,
        /// so callers that reuse the instance should call CleanAsync first.
        /// </summary>
        public async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>> LoadAsync<T>(CommandArguments arguments, DocumentListIdentifier identifier,
            string clientId, bool awaitNocache = false, DocumentsListFilterObject objFilter = null, CancellationToken cancellationToken = default) where T : DocumentListAdapter
        {
            SessionData.ClientId = clientId;
            SessionData.UserName = arguments.ConnectionSettings.UserName;
            // A new adjuster is built from the identifier's close codes on every load; the merging
            // code is read from it before LoadOutcomeAsync, which also receives this adjuster.
            SessionData.DataAdjuster = new DocumentListAdjuster(identifier.FilterData.CloseCode, identifier.FilterData.CloseCodeUnique);
            var mergingCode = SessionData.DataAdjuster.MergingCode;
            // The guid keys every adapter call for this session, and the session id is derived
            // from that same guid.
            SessionData.DataGuid = Guid.NewGuid();
            SessionData.SessionId = $"t{ShortGuid.EncodeZBase32(SessionData.DataGuid)}";

            var dataLoader = GetDataLoader<T>();

            // The checked, rel-key and rel-up column names are case-normalized once here, so later
            // marking and branch queries use the same spelling as the cache table.
            SessionData.ColumnChecked = ColumnNameFixer.FixColumnNameCase(identifier.FilterData.ColumnChecked);
            SessionData.ColumnRelKey = ColumnNameFixer.FixColumnNameCase(identifier.RelKey);
            SessionData.ColumnRelUp = ColumnNameFixer.FixColumnNameCase(identifier.RelUp);

            // The loader expects the identifier as the first argument. If the caller's arguments
            // lack it, they are copied with the identifier as the only argument, and the caller's
            // object is left unchanged.
            if (arguments.Length == 0 || !ReferenceEquals(arguments[0], identifier))
            {
                arguments = new CommandArguments(arguments)
                {
                    Arguments = new object[] { identifier }
                };
            }

            var outcome = await m_dataLoaderModel.LoadOutcomeAsync(arguments, dataLoader, CacheAdapter, SessionData.DataGuid.ToString(), mergingCode, SessionData.DataAdjuster, null, null, cancellationToken).ConfigureAwait(false);

            // Из данных выбрасываем ID, он равен ROWID
            if (outcome.Data.Tables[0].Columns.Contains(CacheAdapter.ColumnId))
            {
                // Removing the column here, before Columns is captured below, keeps the ID column
                // out of SessionData.Columns and so out of the default column list used by
                // GetDataAsync.
                outcome.Data.Tables[0].Columns.Remove(CacheAdapter.ColumnId);
            }

            // Both schemas are cleared and TableSchema is then taken from the first schema of the
            // new outcome; TableSchemaNoCache stays null for the rest of the session unless
            // SetSessionData supplies one.
            SessionData.TableSchema = null;
            SessionData.TableSchemaNoCache = null;
            if (SessionData.TableSchema == null)
                SessionData.TableSchema = outcome.DataSchema[0];

            // Если CLOSE_CODE_UNIQUE не присутствует в данных, то скорее всего это неуникальный режим; отключаем его
            if (!SessionData.TableSchema.Contains(SessionData.DataAdjuster.CloseCodeUnique))
            {
                // Clearing CloseCodeUnique here makes UpdateRecordsAsync treat the session as
                // non-unique and skip the unique-code comparison between page rows.
                SessionData.DataAdjuster.CloseCodeUnique = null;
            }

            // Синтезируем фильтр объекта
            if (objFilter != null)
            {
                // Формируем строку запроса условия
                string filterObj = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);

                // Merges the object filter into the identifier's own condition; for example, an
                // existing "A = 1" and a built "B = 2" become "A = 1 and (B = 2)". This changes
                // the caller's identifier.
                if (!string.IsNullOrEmpty(filterObj))
                {
                    identifier.FilterData.FilterCondition = string.IsNullOrEmpty(identifier.FilterData.FilterCondition) ? filterObj :
                                                                identifier.FilterData.FilterCondition + " and (" + filterObj + ")";
                }

                // Полученные свойства добавляем в колонки
                if (identifier.FilterData.FilterColumns == null)
                {
                    // Because TableSchemaNoCache was just set to null, only columns of the loaded
                    // schema whose names appear among the filter properties are kept.
                    identifier.FilterData.FilterColumns = GetFilterColumns(objFilter.Filters.Select(f => f.Property), SessionData.TableSchema, SessionData.TableSchemaNoCache);
                }

            }

            // A missing condition becomes an empty string, so the first build and the stored
            // SessionData.FilterCondition are never null after a load.
            var filterCondition = identifier.FilterData.FilterCondition ?? string.Empty;
            var filterProperties = identifier.FilterData.FilterColumns;
            var columnCheckedOrder = ColumnNameFixer.FixColumnNameCase(identifier.ColumnCheckedOrder);

            // The client table must be created before it is built; the build call with true as its
            // first-build flag returns the marked schema, the total row count and the filtered row
            // count.
            await CacheAdapter.CreateClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.ColumnChecked, columnCheckedOrder, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);

            (SessionData.TableSchemaMarked, SessionData.RowsCount, SessionData.FilteredRowsCount) = await CacheAdapter.BuildClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.ColumnChecked, columnCheckedOrder, identifier.FilterData.SortColumns, identifier.FilterData.DefaultSortColumns,
                                                                    filterCondition, filterProperties, SessionData.DataAdjuster, true, SessionData.RowsCount, identifier.FilterData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);


            // The outcome reports the cache table's total row count from the build, not the row
            // count of the returned data table.
            outcome.AllRowsCount = SessionData.RowsCount;
            SessionData.Columns = outcome.Data.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            // The checked-order column is kept only when the marked schema really has it;
            // otherwise null is stored and later builds and marks get no order column.
            SessionData.ColumnCheckedOrder = SessionData.TableSchemaMarked?.Contains(columnCheckedOrder) == true ? columnCheckedOrder : null;
            SessionData.FilterColumns = filterProperties;
            SessionData.FilterCondition = filterCondition;
            SessionData.SortColumns = identifier.FilterData.SortColumns;
            SessionData.DefaultSortColumns = identifier.FilterData.DefaultSortColumns;
            SessionData.ExLinks = identifier.FilterData.ExLinks;

            return new Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>(outcome, null, null);

        }

        /// <summary>
        /// Returns case-normalized names of schema columns that appear among the filter properties,
        /// keeping schema order. A column present in both schemas is listed twice, and the result
        /// is empty when both schemas are null. The properties are enumerated once per column, and
        /// matching is exact and case-sensitive.
        /// </summary>
        private string[] GetFilterColumns(IEnumerable<string> filterProperties, TableSchema tableSchema, TableSchema tableSchemaNoCache)
        {
            var list = new List<string>();

            if (tableSchema != null)
            {
                list.AddRange(tableSchema.Columns.Keys.Where(column => filterProperties.Contains(column)).Select(column => ColumnNameFixer.FixColumnNameCase(column)));
            }

            if (tableSchemaNoCache != null)
            {
                list.AddRange(tableSchemaNoCache.Columns.Keys.Where(column => filterProperties.Contains(column)).Select(column => ColumnNameFixer.FixColumnNameCase(column)));
            }

            return list.ToArray();
        }

        #region FilterAndSort

        /// <summary>
        /// Passes the identifier's condition through unchanged, so a null condition leaves the
        /// session's stored filter as it is and only changes the sort.
        /// </summary>
        public async Task<int> FilterAndSortAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default) 
            => await FilterAndSortInternalAsync(identifier.FilterData.FilterCondition, identifier.FilterData.FilterColumns, identifier.FilterData.SortColumns, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// Passing null filter columns makes the overload below derive them from the filter
        /// object's properties.
        /// </summary>
        public async Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default) =>
            await FilterAndSortAsync(objFilter, null, sortColumns, cancellationToken).ConfigureAwait(false);


        /// <summary>
        /// Filter properties are consulted only when no explicit filter columns are given.
        /// </summary>
        public async Task<int> FilterAndSortAsync(string filterCondition, IEnumerable<string> filterProperties,
            string[] filterColumns, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            if ((filterColumns == null) && (filterProperties != null))
            {
                filterColumns = GetFilterColumns(filterProperties, SessionData.TableSchema, SessionData.TableSchemaNoCache);
            }

            return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        public async Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, string[] filterColumns,
            Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            // Columns are derived only when none are given and objFilter.IsNullOrEmpty() is false;
            // the null-conditional guards the derivation if that check ever lets a null through.
            if ((filterColumns == null) && !objFilter.IsNullOrEmpty())
            {
                filterColumns = GetFilterColumns(objFilter?.Filters.Select(f => f.Property), SessionData.TableSchema, SessionData.TableSchemaNoCache);
            }

            // With a null objFilter the condition stays an empty string rather than null, so the
            // internal call stores an empty filter and the session's previous filter is dropped.
            string filterCondition = string.Empty;

            if (objFilter != null)
            {
                // Формируем строку запроса условия
                filterCondition = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);

                // Дополнительные тонкости для совместимости со всеми типами баз данных (переход на формат SQLite)
                filterCondition = Regex.Replace(filterCondition, "to_char\\((.*?),'(.*?)'\\)", @"strftime('$2', $1)");
                // PostgreSQL-style "::text" casts are removed, since SQLite would reject them.
                filterCondition = Regex.Replace(filterCondition, "::text", "");
                if (!string.IsNullOrEmpty(objFilter.InitFilter))
                {
                    // The initial filter always leads, for example "X > 0" with a built "Y = 2"
                    // gives "X > 0 and (Y = 2)"; when nothing was built the initial filter is used
                    // alone.
                    filterCondition = string.IsNullOrEmpty(filterCondition) ? objFilter.InitFilter :
                                        objFilter.InitFilter + " and (" + filterCondition + ")";
                }
            }

            return await FilterAndSortInternalAsync(filterCondition, filterColumns, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A null filter makes the internal call keep the stored condition, columns and filtered
        /// count, and update only the sort columns.
        /// </summary>
        public async Task SortAsync(Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            await FilterAndSortInternalAsync(null, null, sortColumns, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Rebuilds the client table with new sort and optional filter and returns the filtered row
        /// count. A null condition means "keep the current filter": the session filter fields and
        /// count are then left alone. Any non-null condition, empty included, replaces them. Throws
        /// when no session has been loaded.
        /// </summary>
        private async Task<int> FilterAndSortInternalAsync(string filterCondition, string[] filterColumns,
            Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных для фильтрации/сортировки");
            }

            // Only the third build result, the filtered row count, is used; the first-build flag
            // is false, so the table is rebuilt in place rather than created.
            var result = (await CacheAdapter.BuildClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, sortColumns, SessionData.DefaultSortColumns,
                                     filterCondition ?? (string.IsNullOrEmpty(SessionData.FilterCondition) ? SessionData.FilterCondition : filterCondition), filterColumns, SessionData.DataAdjuster, false, SessionData.RowsCount, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false)).Item3;

            if (filterCondition != null)
            {
                SessionData.FilterColumns = filterColumns;
                SessionData.FilterCondition = filterCondition;
                SessionData.FilteredRowsCount = result;
            }

            // The sort is stored even when only the filter changed, so a null sort array passed
            // here replaces the stored sort.
            SessionData.SortColumns = sortColumns;

            // When the condition was null, this is the count kept from the previous build, not the
            // one just computed.
            return SessionData.FilteredRowsCount;
        }

        #endregion

        #region UpdateRecords

        /// <summary>
        /// Wraps the connection settings in new arguments whose only argument is the identifier,
        /// the form the overload below casts from arguments[0].
        /// </summary>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync<T>(ConnectionSettings connectionSettings, DocumentListIdentifier identifier, Tuple<long, int> page = null, CancellationToken cancellationToken = default) where T : DocumentListAdapter =>
            await this.UpdateRecordsAsync<T>(new CommandArguments(connectionSettings) { Arguments = new object[] { identifier } }, page, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// Writes the identifier's changed links and values into the session cache and returns ids
        /// for one page when a page is given. The tuple holds changed ids, ids of extra rows now on
        /// the page, and ids of rows that left it. It returns null when the identifier has no links
        /// or values, when page is null, or when a key column differs between the old and new page.
        /// </summary>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync<T>(CommandArguments arguments, Tuple<long, int> page = null, CancellationToken cancellationToken = default) where T : DocumentListAdapter
        {
            // Close codes are captured before any work, so both page snapshots and the comparison
            // use the same key columns.
            string closeCode = SessionData.DataAdjuster.CloseCode;
            string closeCodeUnique = SessionData.DataAdjuster.CloseCodeUnique;
            bool isCloseCodeUnique = !string.IsNullOrEmpty(closeCodeUnique);

            Tuple<long[], long[], long[]> result = null;

            // The first argument must be a DocumentListIdentifier; any other object throws
            // InvalidCastException.
            DocumentListIdentifier identifier = (DocumentListIdentifier)arguments[0];

            if ((identifier.Links == null || identifier.Links.Count == 0) && (identifier.Values == null || identifier.Values.Count == 0))
                return null;

            if (SessionData.DataGuid == System.Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных для обновления");
            }

            DataTable tableReloaded = null;

            if (page != null)
            {
                // The page is read before the update, with offset page.Item1 and limit page.Item2,
                // reading only the id and close-code columns; it is compared with a second read
                // after the update.
                tableReloaded = await LoadPartData().ConfigureAwait(false);
            }

            // The original column list is kept so the finally block can undo the fill-in below.
            string[] fltrcolumns = identifier.FilterData.Columns;

            //  Если не заданы колонки данных для проверки на модификацию, то завязываем их на текущие колонки таблицы
            if (identifier.FilterData.Columns == null || identifier.FilterData.Columns.Length == 0)
            {
                if (SessionData.TableSchema == null)
                    throw new ArgumentNullException("Columns", "Не определен состав колонок");

                // With no columns given, all schema columns are used for change detection,
                // followed by any no-cache schema columns not already listed.
                identifier.FilterData.Columns = SessionData.TableSchema.Columns.Keys.ToArray();
                if (SessionData.TableSchemaNoCache != null)
                {
                    var tmpList = new List<string>(identifier.FilterData.Columns);
                    tmpList.AddRange(SessionData.TableSchemaNoCache.Columns.Keys.Where(key => !tmpList.Contains(key)));
                    identifier.FilterData.Columns = tmpList.ToArray();
                }
            }

            try
            {
                // Резолвим состав обновленных данных
                var (outcome, ids4load) = await LoadDataByLinksAsync<T>(arguments, identifier, cancellationToken).ConfigureAwait(false);

                // Проверяем обновленный состав
                if (!string.IsNullOrEmpty(SessionData.ColumnChecked) && identifier.FilterData.Columns.Contains(SessionData.ColumnChecked, StringComparer.OrdinalIgnoreCase) && outcome.DataSchema[0].Contains(SessionData.ColumnChecked))
                {
                    _ = (await DomainProxy.ExecuteAsync(() => m_settingsAdapter.GetValue1Async(arguments, null, "NASTR_KEEP_RECORDS_MARKED", "BIT_VALUE",
                                                                0, TimeSpan.FromMinutes(1), cancellationToken), cancellationToken).ConfigureAwait(false))?.Value == "1";
                }

                // Обработка обновленных записей
                if (outcome != null)
                {
                    (SessionData.RowsCount, SessionData.FilteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(CacheArguments, outcome.DataSchema[0], SessionData.TableSchema, SessionData.DataAdjuster, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, SessionData.FilterCondition, SessionData.FilterColumns, SessionData.DataGuid.ToString(), SessionData.ExLinks, cancellationToken).ConfigureAwait(false);
                }

                // Обработка удаленных записей
                if (!string.IsNullOrEmpty(SessionData.GroupColumn))
                {
                    // A comma-separated group column is split and trimmed, so "A, B" gives ["A",
                    // "B"]; a single name is used as is.
                    var allLinks = SessionData.GroupColumn.Contains(",") ? SessionData.GroupColumn.Split(',').Select(c => c.Trim()).ToArray() : new[] { SessionData.GroupColumn };
                    // When the identifier carries values, the OBJECT column is requested with the
                    // close code, so each returned row can be turned back into a value pair.
                    var existedItems = identifier.Values?.Count > 0 ? new[] {SessionData.DataAdjuster.CloseCode, "OBJECT" } : new[] { SessionData.DataAdjuster.CloseCode };
                    var linksData = (await CacheAdapter.GetLinksAsync(CacheArguments, existedItems, allLinks, SessionData.ColumnChecked, SessionData.DataAdjuster, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false)).Data;

                    DocumentListIdentifier linkList = null;

                    if (linksData?.Tables != null && linksData.Tables.Count > 0 && linksData.Tables[0].Columns.Count > 0)
                    {
                        var list = linksData.Tables[0];
                        // A JSON copy keeps the identifier's filter data and other settings for
                        // the second load while leaving the caller's identifier untouched.
                        linkList = identifier.JsonCopy();

                        if (identifier.Values?.Count > 0)
                        {
                            linkList.Values = new List<string[]>();
                            foreach (DataRow dr in list.Rows)
                            {
                                // Each value pair is built as {second column, first column} of a
                                // links row; for a row (10, "DOC") it becomes {"DOC", "10"}.
                                linkList.Values.Add(new[] { dr[1].ToString(), dr[0].ToString() });
                            }
                        }

                        if (identifier.Links?.Count > 0)
                        {
                            linkList.Links = new List<string>();
                            foreach (DataRow dr in list.Rows)
                            {
                                linkList.Links.Add(dr[0].ToString());
                            }
                        }

                    }

                    // The second reload runs only when the links query produced at least one value
                    // or link.
                    if (linkList?.Values?.Count > 0 || linkList?.Links?.Count > 0)
                    {
                        // В результате вернутся запись из справочника и список ссылок обновленных записей в реестре на этот справочник, если они есть
                        (var moutcome, var mids4load) = await LoadDataByLinksAsync<T>(new CommandArguments(arguments) { Arguments = new object[] { linkList } }, linkList, cancellationToken).ConfigureAwait(false);

                        if (moutcome != null)
                        {
                            (SessionData.RowsCount, SessionData.FilteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(CacheArguments, moutcome.DataSchema[0], SessionData.TableSchema, SessionData.DataAdjuster, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, SessionData.FilterCondition, SessionData.FilterColumns, SessionData.DataGuid.ToString(), SessionData.ExLinks, cancellationToken).ConfigureAwait(false);

                            if (mids4load != null)
                            {
                                // Union merges the two close-code lists without duplicates, so a
                                // code written by both loads is checked once below.
                                ids4load = ids4load.Union(mids4load).ToList();
                            }
                        }
                    }
                }

                // Повторяем фильтрацию и сортировку
                if (SessionData.SortColumns?.Length > 0)
                {
                    // A rebuild runs only when a sort is stored; a null condition keeps the stored
                    // filter when the session has one, while an empty string is passed otherwise.
                    await CacheAdapter.BuildClientDataTableAsync(CacheArguments, SessionData.TableSchema, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, SessionData.SortColumns, SessionData.DefaultSortColumns,
                                                                SessionData.HasFilter ? null : string.Empty,
                                                                SessionData.FilterColumns, SessionData.DataAdjuster, false, SessionData.RowsCount, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
                }

                // Формируем списки ID обновленных записей
                if (page != null)
                {
                    var idsChanged = new List<long>();
                    var idsMissed = new List<long>();
                    var idsRedundant = new List<long>();

                    bool modRow = false;
                    var tableNew = await LoadPartData().ConfigureAwait(false);

                    // Rows are compared pairwise up to the shorter page. The first row whose id,
                    // close code or unique code differs sets modRow and stops the scan, and the
                    // result then stays null.
                    for (int i = 0; i < Math.Min(tableReloaded.Rows.Count, tableNew.Rows.Count); i++)
                    {
                        DataRow rowOld = tableReloaded.Rows[i];
                        DataRow rowNew = tableNew.Rows[i];

                        // Проверяем первичные ключи (ID, CLOSE_CODE, CLOSE_CODE_UNIQUE)
                        // Если ID или CLOSE_CODE изменились -- то запись обновлена
                        if (!Equals(rowOld[CacheAdapter.ColumnId], rowNew[CacheAdapter.ColumnId]) ||
                            !Equals(rowOld[closeCode], rowNew[closeCode]) ||
                            (isCloseCodeUnique && !Equals(rowOld[closeCodeUnique], rowNew[closeCodeUnique])))
                        {
                            modRow = true;
                            break;
                        }

                        // Модифицированная запись с тем же CLOSE_CODE и CLOSE_CODE_UNIQUE не может находиться в полученном списке
                        // В модифицированную запись могли добавить новую ссылку, к которой не было обращений ранее
                        if (ids4load.Contains(rowNew[closeCode].ToString()))
                        {
                            // A row keeping its keys is reported as changed only if its close code
                            // was among those just written to the cache.
                            idsChanged.Add(Convert.ToInt64(rowNew[CacheAdapter.ColumnId]));
                        }
                    }

                    if (!modRow)
                    {
                        // Extra rows are reported by position: an old page of 5 and a new page of
                        // 7 yield the ids of new rows 5 and 6 as missed, while 7 then 5 yields old
                        // rows 5 and 6 as redundant.
                        if (tableReloaded.Rows.Count <= tableNew.Rows.Count)
                        {
                            for (int i = tableReloaded.Rows.Count; i < tableNew.Rows.Count; i++)
                            {
                                DataRow rowNew = tableNew.Rows[i];

                                // Пришедшие свыше списка строки добавляем в массив изменений
                                idsMissed.Add(Convert.ToInt64(rowNew[CacheAdapter.ColumnId]));
                            }
                        }
                        else
                        {
                            for (int i = tableNew.Rows.Count; i < tableReloaded.Rows.Count; i++)
                            {
                                DataRow rowOld = tableReloaded.Rows[i];

                                // Строки выбывшие из списка добавляем в массив удаленных ID
                                idsRedundant.Add(Convert.ToInt64(rowOld[CacheAdapter.ColumnId]));
                            }
                        }

                        result = Tuple.Create(idsChanged.ToArray(), idsMissed.ToArray(), idsRedundant.ToArray());
                    }
                }
            }
            finally
            {
                // The fill-in from the session schema is undone only when the caller passed no
                // columns, so the identifier goes back to its original null or empty list even
                // after an exception.
                if (fltrcolumns is null || fltrcolumns.Length == 0)
                    identifier.FilterData.Columns = fltrcolumns;
            }

            return result;

            // Reads the current page with the id and both close-code columns; it is called only
            // when page is not null, since it dereferences page.
            async Task<DataTable> LoadPartData()
            {
                return (await CacheAdapter.GetDataAsync(CacheArguments, SessionData.TableSchema, new[] { CacheAdapter.ColumnId, closeCode, closeCodeUnique }, null, null, SessionData.DataAdjuster, page.Item1, page.Item2, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false)).Data.Tables[0];
            }
        }

        /// <summary>
        /// Runs two jobs at once and returns the loaded outcome with the close codes written:
        /// writing the identifier's links to the cache, and loading only the affected records. If
        /// either job fails, the shared source is cancelled so the load stops, and the exception is
        /// rethrown. The write job gets no token, so it can keep running after such a failure.
        /// </summary>
        private async Task<Tuple<DocumentListOutcome, List<string>>> LoadDataByLinksAsync<T>(CommandArguments arguments, DocumentListIdentifier identifier, CancellationToken cancellationToken) where T : DocumentListAdapter
        {
            List<string> ids4load = null;
            DocumentListOutcome dataOutcome;

            // The linked source cancels the load either when the caller cancels or when the common
            // source is cancelled by a failure below.
            using (var tokenSourceCommon = new CancellationTokenSource())
            using (var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(tokenSourceCommon.Token, cancellationToken))
            {
                var ct = tokenSource.Token;
                var tasks = new List<Task>();

                // The close-code column of the session schema tells the adapter how to write the
                // values and links.
                var loadIdsTask = CacheAdapter.WriteLinksAsync(SessionData.TableSchema[SessionData.DataAdjuster.CloseCode], identifier.Values, identifier.Links);
                tasks.Add(loadIdsTask);

                var dataLoader = GetDataLoader<T>();

                // Загружаем только обновленные записи
                // Новый guid исключительно для того, чтобы убрать кэш в конкурентном режиме
                var loadDataTask = m_dataLoaderModel.LoadOutcomeAsync(arguments, dataLoader, CacheAdapter, $"{SessionData.DataGuid}_changed", SessionData.DataAdjuster.MergingCode, SessionData.DataAdjuster, null, null, ct);
                tasks.Add(loadDataTask);

                while (tasks.Any())
                {
                    try
                    {
                        // Tasks are awaited in completion order, so a failure is seen as soon as
                        // either task faults instead of after both finish.
                        var completedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(completedTask);

                        if (completedTask == loadIdsTask)
                        {
                            // Awaiting the finished links task yields its close-code list and
                            // rethrows its exception if it failed.
                            ids4load = await loadIdsTask;
                        }
                        else
                        {
                            await completedTask;
                        }
                    }
                    catch
                    {
                        // Cancelling the common source reaches the still-running load through the
                        // linked token before the exception moves up to the caller.
                        tokenSourceCommon.Cancel();
                        throw;
                    }
                }

                // The load task has completed by now, so reading Result returns without waiting.
                dataOutcome = loadDataTask.Result;
            }

            return Tuple.Create(dataOutcome, ids4load);
        }

        #endregion

        #region GetData

        /// <summary>
        /// The filter flag defaults to whether the session currently has a filter.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(long offset, int limit, CancellationToken cancellationToken = default) => await GetDataAsync(offset, limit, SessionData.HasFilter, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// Columns default to those captured by LoadAsync, which exclude the ID column; no
        /// checked-value filter is applied.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(long offset, int limit, bool withFilter, CancellationToken cancellationToken = default) =>
            await GetDataAsync(SessionData?.Columns, offset, limit, withFilter, null, cancellationToken).ConfigureAwait(false);

        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long offset, int limit, bool withFilter, int? checkedValue, CancellationToken cancellationToken = default)
        {
            // Unlike the other getters, this one also checks SessionData for null; DataGuid is
            // empty before LoadAsync and after CleanAsync.
            if (SessionData == null || SessionData.DataGuid == Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }

            // Offset and limit go to the adapter unchanged, along with the checked column and
            // checked value, so one call serves both plain paging and checked-record reads.
            return await CacheAdapter.GetDataAsync(CacheArguments, SessionData.TableSchema, columns, SessionData.ColumnChecked, checkedValue, SessionData.DataAdjuster, offset, limit, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long[] recordIds, CancellationToken cancellationToken = default) => await GetDataAsync(columns, recordIds, SessionData.HasFilter, cancellationToken).ConfigureAwait(false);

        public async Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long[] recordIds, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == System.Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }

            // Reads the given record ids from the session table with the session's adjuster and
            // external links.
            return await CacheAdapter.GetDataAsync(CacheArguments, SessionData.TableSchema, columns, SessionData.DataAdjuster, recordIds, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> GetDataByLinksAsync(string[] columns, int[] links, bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid == System.Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }

            // Looks records up by their link values in the session table; the requested columns
            // are not passed to the adapter.
            return await CacheAdapter.GetDataByLinksAsync(CacheArguments, SessionData.DataAdjuster, links, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        public async Task<long> GetRecordIdAsync(int? link, object linkUnique, CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == System.Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }

            // Resolves a link and optional unique value to the record's id in the session table.
            return await CacheAdapter.GetRecordIdAsync(CacheArguments, SessionData.TableSchema, SessionData.DataAdjuster, link, linkUnique, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> GetBranchAsync(string[] columns, int? parentLink, bool withFilter, CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == System.Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }

            // Both relation columns come from the identifier at load time; without either one a
            // branch cannot be built, so the call fails before reaching the adapter.
            if (string.IsNullOrEmpty(SessionData.ColumnRelKey))
            {
                throw new Exception("Не определена ключевая колонка связи RelKey");
            }

            if (string.IsNullOrEmpty(SessionData.ColumnRelUp))
            {
                throw new Exception("Не определена колонка связи RelUp");
            }

            return await CacheAdapter.GetBranchAsync(CacheArguments, SessionData.TableSchema, columns, SessionData.ColumnRelKey, SessionData.ColumnRelUp, SessionData.DataAdjuster, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Passes no column list, -1 as offset and limit, and checked value 1. The filter applies
        /// only when both the caller asks for it and the session has one.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedRecordsAsync(bool withFilter, CancellationToken cancellationToken = default) =>
            await GetDataAsync(null, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken).ConfigureAwait(false); // read-sqlite

        public async Task<SchemableRelationalOutcome> GetCheckedLinksAsync(bool withFilter, CancellationToken cancellationToken = default) =>
            await GetDataAsync(new[] { SessionData.DataAdjuster.CloseCode }, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken).ConfigureAwait(false); // read-sqlite

        /// <summary>
        /// Like GetCheckedLinksAsync, but the OBJECT column is also requested with the close code.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedLinks2Async(bool withFilter, CancellationToken cancellationToken = default) =>
            await GetDataAsync(new[] { SessionData.DataAdjuster.CloseCode, "OBJECT" }, -1, -1, withFilter && SessionData.HasFilter, 1, cancellationToken).ConfigureAwait(false); // read-sqlite

        #endregion

        #region MarkRecords

        /// <summary>
        /// Applies marks from a whole table, matched through the session adjuster. These overloads
        /// do not check that a session is loaded, so they must follow LoadAsync.
        /// </summary>
        public async Task MarkRecordsAsync(DataTable tableMarked, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.DataAdjuster, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, tableMarked, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false); // write-sqlite
        }

        /// <summary>
        /// Sets the checked column for the first id list and clears it for the second, passing the
        /// order column stored by LoadAsync.
        /// </summary>
        public async Task MarkRecordsAsync(long[] checkedIds, long[] uncheckedIds, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, checkedIds, uncheckedIds, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false); // write-sqlite
        }

        /// <summary>
        /// Changes marks starting from one record, with the CheckingMode telling the adapter how to
        /// apply the mark.
        /// </summary>
        public async Task MarkRecordsAsync(long recordId, CheckingMode mode, CancellationToken cancellationToken = default)
        {
            await CacheAdapter.MarkRecordsAsync(CacheArguments, SessionData.ColumnChecked, SessionData.ColumnCheckedOrder, recordId, mode, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false); // write-sqlite
        }

        #endregion

        #region CalculateSummaries, CalculateTotals

        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(CancellationToken cancellationToken = default) => await CalculateCheckedSummariesAsync(SessionData.HasFilter, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// The session must already hold SummariesColumns, since LoadAsync does not set them. A
        /// checked column is also required because true asks the adapter to sum only marked rows.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(bool withFilter, CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }

            if (string.IsNullOrEmpty(SessionData.ColumnChecked))
            {
                throw new Exception("Не определена колонка маркировки");
            }

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema, SessionData.DataAdjuster, SessionData.SummariesColumns.ToArray(), SessionData.ColumnChecked, true, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sums over rows without restricting to marked ones, so no checked column is required.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema, SessionData.DataAdjuster, SessionData.SummariesColumns.ToArray(), SessionData.ColumnChecked, false, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        public Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, CancellationToken cancellationToken = default) =>
            CalculateSummariesAsync(columns, SessionData.HasFilter, cancellationToken);

        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, bool withFilter, CancellationToken cancellationToken = default)
        {
            // An empty array is rejected too, with ArgumentNullException.
            if (columns == null || columns.Length == 0) throw new ArgumentNullException(nameof(columns));

            return await CacheAdapter.CalculateSummariesAsync(CacheArguments, SessionData.TableSchema, SessionData.DataAdjuster, columns, SessionData.ColumnChecked, false, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the session's summary columns as the summed columns and has the same precondition
        /// as the summaries methods.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns, CancellationToken cancellationToken = default)
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }

            return await CalculateTotalsAsync(groupingColumns, SessionData.SummariesColumns.ToArray(), cancellationToken).ConfigureAwait(false);
        }

        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns, string[] sumColumns, CancellationToken cancellationToken = default)
        {
            // Grouping columns map each name to a flag that the adapter receives as is; no session
            // check is made here.
            var result = await CacheAdapter.CalculateTotalsAsync(CacheArguments, SessionData.DataAdjuster, groupingColumns, sumColumns, SessionData.ColumnChecked, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);

            return result;
        }

        #endregion

        #region SaveData, DropData, FinalizeSession

        /// <summary>
        /// Saving is a no-op that returns an empty result at once.
        /// </summary>
        public Task<EmptyResult> SaveToCacheAsync(CommandArguments arguments, CacheTables cacheTables, CacheInfo cacheInfo, DocumentListAdjuster dataAdjuster, bool concurrent, CancellationToken cancellationToken) =>
            Task.FromResult(new EmptyResult());


        #endregion

        #region MetaInformation

        /// <summary>
        /// Does nothing, since this service stores no separate description of non-cached data.
        /// </summary>
        public async Task SaveNonCachedDescAsync(DocumentListOutcome outcome, CancellationToken cancellationToken) => await Task.CompletedTask;

        #region Obsolte

        /// <summary>
        /// Always reports success without preparing anything.
        /// </summary>
        public Task<bool> InitializeAsync(CancellationToken cancellationToken = default) => Task.FromResult(true);

        /// <summary>
        /// Drops the session's cache data when a session exists, then clears columns, schemas and
        /// the guid. Afterwards the guarded calls throw until LoadAsync runs again; the session id,
        /// filter, sort and counts are left as they were.
        /// </summary>
        public async Task CleanAsync(CancellationToken cancellationToken = default)
        {
            if (SessionData.DataGuid != Guid.Empty)
            {
                await CacheAdapter.CleanAsync(CacheArguments, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
            }

            SessionData.Columns = null;
            SessionData.TableSchemaNoCache = null;
            SessionData.TableSchemaMarked = null;
            SessionData.TableSchema = null;
            SessionData.DataGuid = Guid.Empty;
            await Task.CompletedTask;
        }

        public Task<EmptyResult> FinalizeSessionAsync(CommandArguments arguments, CacheInfo cacheInfo, string sessionId, bool concurrent, CancellationToken cancellationToken) => Task.FromResult(new EmptyResult());

        /// <summary>
        /// Does nothing; the validity period is ignored.
        /// </summary>
        public async Task CleanAllAsync(TimeSpan validityPeriod, CancellationToken cancellationToken = default)
        {
            await System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Returns an already completed inner task, so awaiting both levels finishes at once.
        /// </summary>
        public Task<Task> ResetCacheAsync(string server, string database, string[] objects, CancellationToken cancellationToken = default) => Task.FromResult(Task.CompletedTask);

        public Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, string server, string database, int[] objects, CancellationToken cancellationToken) => Task.FromResult(new EmptyResult());

        /// <summary>
        /// Reports success only when the cache arguments use SQLite as their data source; the
        /// version itself is ignored.
        /// </summary>
        public Task<bool> TrySetVersionAsync(string server, string database, string version, CancellationToken cancellationToken) => Task.FromResult(CacheArguments.DataSourceType == DataSourceTypes.SQLite);

        /// <summary>
        /// Returns null rather than an empty array, so callers must check for null before
        /// enumerating.
        /// </summary>
        public Task<ListCacheObject[]> GetObjectsAsync(string server, string database, CancellationToken cancellationToken = default) => Task.FromResult((ListCacheObject[])null);

        /// <summary>
        /// Percentage, object code and arguments are ignored: this drops the whole current session
        /// through CleanAsync.
        /// </summary>
        public async Task ClearCacheStampsAsync(int percentage, string objectCode, CommandArguments arguments, CancellationToken cancellationToken = default) => await this.CleanAsync(cancellationToken);

        #endregion

        #endregion
    }
}
