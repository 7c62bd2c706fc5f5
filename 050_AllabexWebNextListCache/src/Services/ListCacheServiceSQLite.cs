/*
 * Keeps one user's document list in a per-session SQLite cache, reached through
 * ListCacheSQLiteAdapter, and answers paging, filtering, sorting, marking, summary and tree
 * queries against it. LoadAsync must run first: it loads the list through the loader model into a
 * database named after a fresh GUID, builds the client table, and records schema, column names,
 * counts and filter and sort state in SessionData. Every later call reads that SessionData and
 * passes the GUID string as the database name; most of them throw when DataGuid is empty.
 * UpdateRecordsAsync reloads changed records by their links while writing those links, merges them
 * in, can refresh group parents, re-sorts, and compares a page before and after to report updated,
 * added and removed record ids. The members in the last region return fixed results, except
 * CleanAsync, which drops the session database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Allabex;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.Identifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Results;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.WebNext.ListCache.SqlFilter;
using Newtonsoft.Json;
using Allabex.Utilities;

using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.DbAccess;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.Webservice.Client.LongCommands;

namespace Allabex.WebNext.ListCache.Services
{
    /// <summary>
    /// TOutcome needs a parameterless constructor and must derive from DocumentListOutcome, because
    /// the loader model creates and returns values of this type; the same three type arguments
    /// parameterize the loader model the constructor receives.
    /// </summary>
    public class ListCacheServiceSQLite<TAdapter, TIdentifier, TOutcome>
        : IListCacheService<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        #region Свойства: ListCacheServiceSQLite.Идентификаторы

        /// <summary>
        /// Loads the document list into the cache database and is the real source of the
        /// DataLoadingProgress event; NonSerialized keeps it out of binary serialization of the
        /// service.
        /// </summary>
        [NonSerialized]
        private readonly DocListLoaderModel<TAdapter, TIdentifier, TOutcome> m_dataLoaderModel;
        /// <summary>
        /// Used only in UpdateRecordsAsync, to read the NASTR_KEEP_RECORDS_MARKED setting.
        /// </summary>
        [NonSerialized]
        private readonly SettingsAdapter m_settingsAdapter;
        /// <summary>
        /// Wraps the settings read in UpdateRecordsAsync, which runs inside ExecuteAsync rather
        /// than being awaited directly.
        /// </summary>
        private readonly IDomainProxy m_domainProxy;

        /// <summary>
        /// Holds all per-session state: the database GUID, schemas, column names, counts, filter,
        /// sort and links. LoadAsync fills it, SetSessionData replaces it whole, and CleanAsync
        /// clears part of it.
        /// </summary>
        public ListCacheSessionData SessionData { get; private set; }

		/// <summary>
		/// Throws NullReferenceException only if SessionData is null, which the constructor and
		/// SetSessionData both prevent; LoadAsync sets the value to "t" followed by the z-base-32
		/// form of DataGuid.
		/// </summary>
		public string SessionId => SessionData.SessionId;

        /// <summary>
        /// A new Version object is built from the fixed string on each read, so two reads are equal
        /// by value but are not the same object.
        /// </summary>
        [JsonIgnore]
        public Version Version => new Version("1.0.0.513");
        [JsonIgnore]
        public string UserName => SessionData.UserName;
        /// <summary>
        /// The queue name is fixed, and no sub-queue postfix or task name is given.
        /// </summary>
        [JsonIgnore]
        public string QueueName => "listcache";
        [JsonIgnore]
        public string SubQueuePostfix => null;
        [JsonIgnore]
        public string TaskName => null;
        /// <summary>
        /// Always true for this service.
        /// </summary>
        [JsonIgnore]
        public bool Exclusive => true;
        /// <summary>
        /// Every adapter call in this class gets these arguments; their DataSourceType also selects
        /// the SQL dialect when filter objects are turned into conditions.
        /// </summary>
        [JsonIgnore]
        public CommandArguments CacheArguments => CacheAdapter.Arguments;
        /// <summary>
        /// Read from the adapter on each access, not stored here.
        /// </summary>
        public ListCacheSettings Settings => CacheAdapter.Settings;
        #endregion

        #region Свойства: ListCacheServiceSQLite.Внутренние свойства

        /// <summary>
        /// The constructor rejects null, so every method can use it without a check.
        /// </summary>
        private ListCacheSQLiteAdapter CacheAdapter { get; }

        #endregion

        #region Конструктор: ListCacheServiceSQLite

        /// <summary>
        /// Only cacheAdapter is checked for null; a null loader model, settings adapter or domain
        /// proxy fails later, at the first member that uses it. SessionData starts as a new,
        /// separate ListCacheSessionData.
        /// </summary>
        public ListCacheServiceSQLite(
            DocListLoaderModel<TAdapter, TIdentifier, TOutcome> dataLoaderModel,
            SettingsAdapter settingsAdapter,
            ListCacheSQLiteAdapter cacheAdapter,
            IDomainProxy domainProxy)
        {
            m_dataLoaderModel = dataLoaderModel;
            m_settingsAdapter = settingsAdapter;
            m_domainProxy = domainProxy;

            CacheAdapter = cacheAdapter
                ?? throw new ArgumentNullException(nameof(cacheAdapter));
            SessionData = new ListCacheSessionData();
        }

        #endregion

        #region События: ListCacheService.Event handler

        /// <summary>
        /// Add and remove go straight to the loader model, so handlers stay subscribed there and
        /// fire during the LoadOutcomeAsync calls made by LoadAsync and UpdateRecordsAsync.
        /// </summary>
        public event EventHandler<LoadingProgressEventArgs> DataLoadingProgress
        {
            add { m_dataLoaderModel.DataLoadingProgress += value; }
            remove { m_dataLoaderModel.DataLoadingProgress -= value; }
        }

        #endregion

        #region Методы: ListCacheServiceSQLite.Public

        /// <summary>
        /// Replaces the whole session state, for example one restored for another request. Null
        /// data throws before anything changes.
        /// </summary>
        public void SetSessionData(ListCacheSessionData data)
        {
            SessionData = data
                ?? throw new ArgumentNullException(nameof(data));

            // Connection settings are pushed to the adapter only when the new data carries them,
            // so a session without them keeps the adapter's current connection.
            if (data.CacheConnectionSettings != null)
            {
                CacheAdapter?.SetConnectionSettings(data.CacheConnectionSettings);
            }
        }

        /// <summary>
        /// The caller gets a tuple with the loaded outcome first and two null tasks, because
        /// loading here finishes before the method returns. The call starts a new session: fresh
        /// GUID, adjuster and column names, while the previous session's database is left as it is.
        /// </summary>
        public async Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>> LoadAsync(CommandArguments arguments, DocumentListIdentifier identifier, string clientId, bool awaitNocache = false
            , DocumentsListFilterObject objFilter = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Client id, user name and adjuster are stored before loading, because the adjuster's
            // merging code and the GUID feed the loader call below.
            SessionData.ClientId = clientId;
            SessionData.UserName = arguments.ConnectionSettings.UserName;
            SessionData.DataAdjuster = new DocumentListAdjuster(identifier.FilterData.CloseCode, identifier.FilterData.CloseCodeUnique);
            var mergingCode = SessionData.DataAdjuster.MergingCode;
            SessionData.DataGuid = Guid.NewGuid();
            // The session id is derived from the new GUID, so it changes on every LoadAsync.
            SessionData.SessionId = "t" + ShortGuid.EncodeZBase32(SessionData.DataGuid);
            // Column names from the identifier are normalized here once; later calls use the
            // stored, normalized names.
            SessionData.ColumnChecked = ColumnNameFixer.FixColumnNameCase(identifier.FilterData.ColumnChecked);
            SessionData.ColumnRelKey = ColumnNameFixer.FixColumnNameCase(identifier.RelKey);
            SessionData.ColumnRelUp = ColumnNameFixer.FixColumnNameCase(identifier.RelUp);
            // The loader needs the identifier as the first argument. When it is missing or
            // different, a copy of the arguments is built holding only the identifier, so the
            // caller's instance isn't changed.
            if (arguments.Length == 0 || arguments[0] != identifier)
            {
                arguments = new CommandArguments(arguments) { Arguments = new object[] { identifier } };
            }
            // The loader writes into the database named by the GUID string; every later call on
            // this session passes the same string.
            var outcome = await m_dataLoaderModel.LoadOutcomeAsync(
                arguments,
                CacheAdapter,
                SessionData.DataGuid.ToString(),
                mergingCode,
                SessionData.DataAdjuster,
                onCacheLoaded: null,
                onDbLoadedFinish: null,
                cancellationToken: cancellationToken);
            // The adapter's internal id column is removed from the first result table, so it isn't
            // listed in SessionData.Columns or returned in the outcome data.
            if (outcome.Data.Tables[0].Columns.Contains(CacheAdapter.ColumnId)) outcome.Data.Tables[0].Columns.Remove(CacheAdapter.ColumnId);
            // Both schemas are cleared first, so the ??= below always takes the first schema of
            // the new outcome. TableSchemaNoCache stays null after a load, so only TableSchema
            // supplies filter columns here.
            SessionData.TableSchema = null;
            SessionData.TableSchemaNoCache = null;
            SessionData.TableSchema ??= outcome.DataSchema[0];
            // When the unique close-code column isn't in the schema, it is dropped from the
            // adjuster. UpdateRecordsAsync then treats it as absent and compares only id and close
            // code.
            if (!SessionData.TableSchema.Contains(SessionData.DataAdjuster.CloseCodeUnique))
            {
                SessionData.DataAdjuster.CloseCodeUnique = null;
            }

            // A filter object is turned into SQL for the data source, rewritten to SQLite's form
            // and joined to any condition the identifier already carries.
            if (objFilter != null)
            {
                var objFilterCondition = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);
                // to SQLite's form, as FilterAndSortAsync does (a number's "contains" casts by "::text")
                objFilterCondition = Regex.Replace(Regex.Replace(objFilterCondition, @"to_char\((.*?),'(.*?)'\)", @"strftime('$2', $1)"), @"::text", @"");

                // An empty result leaves the identifier's condition alone. For example, an
                // existing "A = 1" and a built "B = 2" become "A = 1 and (B = 2)".
                if (!string.IsNullOrEmpty(objFilterCondition))
                {
                    if (!string.IsNullOrEmpty(identifier.FilterData.FilterCondition)) identifier.FilterData.FilterCondition = string.Concat(identifier.FilterData.FilterCondition, " and (", objFilterCondition, ")");
                    else identifier.FilterData.FilterCondition = objFilterCondition;
                }

                // Filter columns are computed only when the identifier doesn't supply them; only
                // names that match a schema key exactly are kept.
                if (identifier.FilterData.FilterColumns == null) identifier.FilterData.FilterColumns = GetFilterColumns(objFilter.Filters.Select(f => f.Property), SessionData.TableSchema, SessionData.TableSchemaNoCache);

            }


            // A missing condition becomes an empty string, so the stored FilterCondition after a
            // load is never null.
            var filterCondition = identifier.FilterData.FilterCondition ?? string.Empty;
            var filterColumns = identifier.FilterData.FilterColumns;
            // The order column is normalized here but stored only after the build, and only if the
            // marked schema contains it.
            var columnCheckedOrder = ColumnNameFixer.FixColumnNameCase(identifier.ColumnCheckedOrder);
            // The client table must be created before it is built; both calls target the session
            // database.
            await CacheAdapter.CreateClientDataTableAsync(
                CacheArguments,
                SessionData.TableSchema,
                SessionData.ColumnChecked,
                columnCheckedOrder,
                SessionData.DataGuid.ToString(),
                cancellationToken).ConfigureAwait(false);
            // The first build with the initial flag set applies the load's filter, sort and links.
            // It passes the RowsCount SessionData held before this load, then replaces it with the
            // returned count.
            var (tableSchemaMarked, rowsCount, filteredRowsCount) = await CacheAdapter.BuildClientDataTableAsync(
                CacheArguments,
                SessionData.TableSchema,
                SessionData.ColumnChecked,
                columnCheckedOrder,
                identifier.FilterData.SortColumns,
                identifier.FilterData.DefaultSortColumns,
                filterCondition,
                filterColumns,
                SessionData.DataAdjuster,
                initial: true,
                SessionData.RowsCount,
                exLinks: identifier.FilterData.ExLinks,
                dataBase: SessionData.DataGuid.ToString(),
                cancellationToken).ConfigureAwait(false);
            // The marked schema and both counts come from the build and are used by later filter,
            // sort and update calls.
            SessionData.TableSchemaMarked = tableSchemaMarked;
            SessionData.RowsCount = rowsCount;
            SessionData.FilteredRowsCount = filteredRowsCount;

            // The outcome reports the total row count from the build, not the number of rows in
            // its own table.
            outcome.AllRowsCount = SessionData.RowsCount;
            // Column names are taken after the id column was removed. The paging overloads that
            // take no column list request exactly these names.
            SessionData.Columns = outcome.Data.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            // The order column is kept only when the marked schema contains it; otherwise null
            // goes to every later build and mark call.
            SessionData.ColumnCheckedOrder = SessionData.TableSchemaMarked?.Contains(columnCheckedOrder) == true ?
                columnCheckedOrder :
                null;
            // Filter, sort, default sort and links are stored so that filter, sort and update
            // calls can rebuild the table without the identifier.
            SessionData.FilterColumns = filterColumns;
            SessionData.FilterCondition = filterCondition;
            SessionData.SortColumns = identifier.FilterData.SortColumns;
            SessionData.DefaultSortColumns = identifier.FilterData.DefaultSortColumns;
            SessionData.ExLinks = identifier.FilterData.ExLinks;

            return new Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>(outcome, null, null);
        }

        /// <summary>
        /// Returns the schema column names, normalized for case, that appear in filterProperties.
        /// The match is exact and case-sensitive. Columns of the cached schema come first, then
        /// those of the no-cache schema, and a name present in both appears twice. filterProperties
        /// must be non-null when a schema is present, because Enumerable.Contains throws on a null
        /// source.
        /// </summary>
        private string[] GetFilterColumns(IEnumerable<string> filterProperties, TableSchema tableSchema, TableSchema tableSchemaNoCache)
        {
            var ls = new List<string>();
            if (tableSchema != null)
            {
                ls.AddRange(tableSchema.Columns.Keys.Where(column => filterProperties.Contains(column)).Select(column => ColumnNameFixer.FixColumnNameCase(column)));
            }
            if (tableSchemaNoCache != null)
            {
                ls.AddRange(tableSchemaNoCache.Columns.Keys.Where(column => filterProperties.Contains(column)).Select(column => ColumnNameFixer.FixColumnNameCase(column)));
            }

            return ls.ToArray();
        }
        /// <summary>
        /// Uses the identifier's condition, columns and sort. The identifier's default sort and
        /// links are ignored in favour of those stored in the session.
        /// </summary>
        public async Task<int> FilterAndSortAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await FilterAndSortInternalAsync(
                    identifier.FilterData.FilterCondition,
                    identifier.FilterData.FilterColumns,
                    identifier.FilterData.SortColumns,
                    cancellationToken)
                .ConfigureAwait(false);
        }
        /// <summary>
        /// Passes null filter columns, so the overload below derives them from the filter object's
        /// properties.
        /// </summary>
        public async Task<int> FilterAndSortAsync(
             DocumentsListFilterObject objFilter,
             Tuple<string, bool>[] sortColumns,
             CancellationToken cancellationToken = default(CancellationToken))
        {
            return await FilterAndSortAsync(
                                objFilter,
                                (string[])null,
                                sortColumns,
                                cancellationToken)
                            .ConfigureAwait(false);
        }
        /// <summary>
        /// Explicit filter columns take precedence; they are derived from filterProperties only
        /// when none are given and properties exist.
        /// </summary>
        public async Task<int> FilterAndSortAsync(
            string filterCondition,
            IEnumerable<string> filterProperties,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // When both filterColumns and filterProperties are null, null goes through, and the
            // rebuild runs without filter columns.
            if (filterColumns == null && filterProperties != null)
            {
                filterColumns = GetFilterColumns(filterProperties, SessionData.TableSchema, SessionData.TableSchemaNoCache);
            }
            return await FilterAndSortInternalAsync(
                            filterCondition,
                            filterColumns,
                            sortColumns,
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the condition from the filter object, rewrites it into SQLite syntax, and
        /// prefixes the object's InitFilter. A null filter object gives an empty, non-null
        /// condition, which is stored and so replaces any earlier filter.
        /// </summary>
        public async Task<int> FilterAndSortAsync(
             DocumentsListFilterObject objFilter,
             string[] filterColumns,
             Tuple<string, bool>[] sortColumns,
             CancellationToken cancellationToken = default(CancellationToken))
        {
            // Columns are derived only when the caller gives none and the filter object isn't
            // empty according to Utils.IsNullOrEmpty.
            if (filterColumns == null && !Utils.IsNullOrEmpty(objFilter))
            {
                filterColumns = GetFilterColumns(objFilter?.Filters?.Select(f => f.Property), SessionData.TableSchema, SessionData.TableSchemaNoCache);
            }
            var filterCondition = string.Empty;
            if (objFilter != null)
            {
                // Uses the session's cached schema columns, so it fails with a null reference if
                // no session was loaded.
                filterCondition = SqlFilterBuilder.BuildSqlFilterString(CacheArguments.DataSourceType, objFilter.Filters, objFilter.FiltersUnion, SessionData.TableSchema.Columns);
                // A date format call such as to_char(DATE_DOC,'%Y') becomes strftime('%Y',
                // DATE_DOC). The lazy groups stop at the first ",'" and "')". Removing "::text"
                // drops the text casts the builder adds.
                filterCondition = Regex.Replace(filterCondition, @"to_char\((.*?),'(.*?)'\)", @"strftime('$2', $1)");
                filterCondition = Regex.Replace(filterCondition, @"::text", @"");


                // The initial filter always comes first. "X" with a built "Y" gives "X and (Y)";
                // with nothing built it is just "X".
                if (!string.IsNullOrEmpty(objFilter.InitFilter)) filterCondition = string.IsNullOrEmpty(filterCondition) ? objFilter.InitFilter : objFilter.InitFilter + " and (" + filterCondition + ")";
            }
            return await FilterAndSortInternalAsync(
                             filterCondition,
                             filterColumns,
                             sortColumns,
                             cancellationToken)
                         .ConfigureAwait(false);
        }

        /// <summary>
        /// Passes a null condition, so the stored filter, its columns and the filtered count stay
        /// as they are, and only the sort is replaced.
        /// </summary>
        public async Task SortAsync(
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            await FilterAndSortInternalAsync(
                    null,
                    null,
                    sortColumns,
                    cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Rebuilds the client table with the given sort and possibly a new condition, and returns
        /// the session's filtered row count. A null condition means "keep the current filter".
        /// </summary>
        private async Task<int> FilterAndSortInternalAsync(
            string filterCondition,
            string[] filterColumns,
            Tuple<string, bool>[] sortColumns,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // DataGuid is empty before LoadAsync and after CleanAsync.
            if (SessionData.DataGuid == Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных для фильтрации/сортировки");
            }
            // Chooses the condition for the adapter. A non-null condition is passed as is. A null
            // one becomes null when a stored filter exists, and becomes the stored empty or null
            // value otherwise. The same null-versus-empty split is used when re-sorting after
            // updates.
            var (tableSchemaMarked, rowsCount, filteredRowsCount) = await CacheAdapter.BuildClientDataTableAsync(
                CacheArguments,
                SessionData.TableSchema,
                SessionData.ColumnChecked,
                SessionData.ColumnCheckedOrder,
                sortColumns,
                SessionData.DefaultSortColumns,
                filterCondition != null || !string.IsNullOrEmpty(SessionData.FilterCondition) ? filterCondition : SessionData.FilterCondition,
                filterColumns,
                SessionData.DataAdjuster,
                initial: false,
                SessionData.RowsCount,
                exLinks: SessionData.ExLinks,
                dataBase: SessionData.DataGuid.ToString(),
                cancellationToken).ConfigureAwait(false);
            var filteredRowsCount2 = filteredRowsCount;
            // Filter state and the filtered count are saved only when a new condition came in.
            // After a sort-only call the method returns the earlier filtered count, and the marked
            // schema and total count from this build are discarded.
            if (filterCondition != null)
            {
                SessionData.FilterColumns = filterColumns;
                SessionData.FilterCondition = filterCondition;
                SessionData.FilteredRowsCount = filteredRowsCount2;
            }
            // The sort is always stored, even when it is null, and a later UpdateRecordsAsync
            // re-sorts only when it is non-empty.
            SessionData.SortColumns = sortColumns;
            return SessionData.FilteredRowsCount;
        }

        /// <summary>
        /// Wraps the data source and identifier into arguments with the identifier first, which the
        /// overload below requires.
        /// </summary>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync(
            DataSource dataSource,
            DocumentListIdentifier identifier,
            Tuple<long, int> page = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var arguments = new CommandArguments(dataSource) { Arguments = new object[] { identifier } };
            return await UpdateRecordsAsync(
                                arguments,
                                page,
                                cancellationToken)
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// Merges the records named by the identifier's links or values into the session table.
        /// When a page is given, it returns ids of rows updated in place, added after the page's
        /// old end, or removed from it. It returns null when there is nothing to update, when no
        /// page is given, or when the page's row order changed.
        /// </summary>
        public async Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync(
            CommandArguments arguments,
            Tuple<long, int> page = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The close-code names are read before any update, so the old and new page snapshots
            // are compared on the same columns.
            var closeCode = SessionData.DataAdjuster.CloseCode;
            var closeCodeUnique = SessionData.DataAdjuster.CloseCodeUnique;
            var closeCodeUniquePresented = !string.IsNullOrEmpty(closeCodeUnique);
            // Reads one page window, given as offset and limit from page, with only the id, close
            // code and unique close code columns. It is called only when page is non-null.
            async Task<DataTable> LoadKeysAndLinksAsync()
            {
                var outcome = await CacheAdapter.GetDataAsync(
                             CacheArguments,
                             SessionData.TableSchema,
                             columns: new[] { CacheAdapter.ColumnId, closeCode, closeCodeUnique },
                             columnChecked: null,
                             checkedValue: null,
                             SessionData.DataAdjuster,
                             offset: page.Item1, limit: page.Item2,
                             exLinks: SessionData.ExLinks,
                             dataBase: SessionData.DataGuid.ToString(),
                             cancellationToken)
                         .ConfigureAwait(false);
                return outcome.Data.Tables[0];
            }
            Tuple<long[], long[], long[]> changed = null;
            // The identifier must be the first argument; the cast throws if it is something else.
            var identifier = (DocumentListIdentifier)arguments[0];
            // With neither links nor values there is nothing to reload, and null is returned
            // before the session check.
            if ((identifier.Links == null || identifier.Links.Count == 0) && (identifier.Values == null || identifier.Values.Count == 0))
            {
                return changed;
            }
            if (SessionData.DataGuid == Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных для обновления");
            }
            DataTable tableWithLinksOld = null;
            // The page is read before the update, so the loop below can compare the old rows with
            // the new ones.
            if (page != null)
            {
                tableWithLinksOld = await LoadKeysAndLinksAsync().ConfigureAwait(false);
            }
            // The caller's column list is saved. When it is empty, the identifier temporarily gets
            // every cached column plus any no-cache column not already listed, and the finally
            // block restores it.
            var filterColumns = identifier.FilterData.Columns;
            if (identifier.FilterData.Columns == null || identifier.FilterData.Columns.Length == 0)
            {
                if (SessionData.TableSchema == null)
                {
                    // Without a loaded schema the full column list can't be built, so this throws
                    // with parameter name "Columns".
                    throw new ArgumentNullException("Columns", "Не определен состав колонок");
                }
                identifier.FilterData.Columns = SessionData.TableSchema.Columns.Keys.ToArray();

                if (SessionData.TableSchemaNoCache != null)
                {
                    var columns = new List<string>(identifier.FilterData.Columns);
                    columns.AddRange(SessionData.TableSchemaNoCache.Columns.Keys.Where(key => !columns.Contains(key)));
                    identifier.FilterData.Columns = columns.ToArray();
                }
            }
            try
            {
                // Writing the links and loading the changed rows run together. The second value
                // lists the links that WriteLinksAsync reports, and the page comparison uses it to
                // mark updated rows.
                var (changedData, changedFiltering) = await LoadDataByLinksAsync(
                                                                arguments,
                                                                identifier,
                                                                cancellationToken)
                                                            .ConfigureAwait(false);
                // Marked-only handling needs a marking column that is both among the requested
                // columns (ignoring case) and in the changed data's schema.
                var onlyMarked = !string.IsNullOrEmpty(SessionData.ColumnChecked)
                    && identifier.FilterData.Columns.Contains(SessionData.ColumnChecked, StringComparer.OrdinalIgnoreCase)
                    && changedData.DataSchema[0].Contains(SessionData.ColumnChecked);
                var keepRecordsMarked = false;
                if (onlyMarked)
                {
                    // The setting is read through the domain proxy with a default of 0 and a
                    // one-minute expiration; only the string "1" counts as true.
                    var keepRecordsMarkedSetting = await m_domainProxy.ExecuteAsync(
                                                                        () => m_settingsAdapter.GetValue1Async(
                                                                                    arguments,
                                                                                    connection: null,
                                                                                    "NASTR_KEEP_RECORDS_MARKED",
                                                                                    "BIT_VALUE",
                                                                                    defaultValue: 0,
                                                                                    expirationPeriod: TimeSpan.FromMinutes(1),
                                                                                    cancellationToken: cancellationToken),
                                                                        cancellationToken)
                                                                    .ConfigureAwait(false);
                    keepRecordsMarked = keepRecordsMarkedSetting?.Value == "1";
                }
                // Changed rows are merged into the session table with the stored filter, columns
                // and links, and both counts are replaced by the merged counts.
                if (changedData != null)
                {
                    var (updatedRowsCount, updatedFilteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(
                                    CacheArguments,
                                    changedData.DataSchema[0],
                                    SessionData.TableSchema,
                                    SessionData.DataAdjuster,
                                    SessionData.ColumnChecked,
                                    SessionData.ColumnCheckedOrder,
                                    filterCondition: SessionData.FilterCondition,
                                    filterColumns: SessionData.FilterColumns,
                                    SessionData.DataGuid.ToString(),
                                    exLinks: SessionData.ExLinks,
                                    cancellationToken: cancellationToken)
                                .ConfigureAwait(false);
                    SessionData.RowsCount = updatedRowsCount;
                    SessionData.FilteredRowsCount = updatedFilteredRowsCount;
                }


                // With a group column set, the parent records of the changed rows are reloaded
                // too. A comma list such as "A, B" is split and trimmed to ["A", "B"].
                if (!string.IsNullOrEmpty(SessionData.GroupColumn))
                {
                    var groupColumns = SessionData.GroupColumn.Contains(",") ? SessionData.GroupColumn.Split(',').Select(c => c.Trim()).ToArray() : new string[1] { SessionData.GroupColumn };
                    // The link query also returns the OBJECT column only when the update came by
                    // values, because value pairs need a second part.
                    var relatedColumns = identifier.Values?.Count > 0 ? new[] { SessionData.DataAdjuster.CloseCode, "OBJECT" } : new[] { SessionData.DataAdjuster.CloseCode };
                    var linksOutcome = await CacheAdapter.GetLinksAsync(CacheArguments, relatedColumns, groupColumns, SessionData.ColumnChecked, SessionData.DataAdjuster, SessionData.ExLinks, SessionData.DataGuid.ToString(), cancellationToken).ConfigureAwait(false);
                    var links = linksOutcome.Data;

                    DocumentListIdentifier moveChangedIdentifier = null;

                    // A copy of the identifier is made only when the link query returned a table
                    // with columns; the JSON copy keeps the caller's identifier unchanged.
                    if (links != null && links.Tables.Count > 0 && links.Tables[0].Columns.Count > 0)
                    {
                        moveChangedIdentifier = OutcomeIdentifierCopyExtender.JsonCopy<DocumentListIdentifier>(identifier);
                        if (identifier.Values?.Count > 0)
                        {
                            // Each value pair takes the row's second column first and its first
                            // column second, rebuilt from scratch for the parents.
                            moveChangedIdentifier.Values = new List<string[]>();

                            foreach (System.Data.DataRow dr in links.Tables[0].Rows)
                                moveChangedIdentifier.Values.Add(new[] { dr[1].ToString(), dr[0].ToString() });
                        }
                        if (identifier.Links?.Count > 0)
                        {
                            // Parent links come from each row's first column.
                            moveChangedIdentifier.Links = new List<string>();
                            foreach (System.Data.DataRow dr in links.Tables[0].Rows)
                                moveChangedIdentifier.Links.Add(dr[0].ToString());
                        }
                    }

                    // Parents are reloaded only when the copy collected at least one value or
                    // link; an empty link table leaves the copy null and skips this.
                    if (moveChangedIdentifier?.Values?.Count > 0 || moveChangedIdentifier?.Links?.Count > 0)
                    {

                        // Runs the same concurrent write-and-load as for the changed records, with
                        // new arguments holding only the copied identifier.
                        var (parentData, parentFiltering) = await LoadDataByLinksAsync(new CommandArguments(arguments) { Arguments = new object[] { moveChangedIdentifier } }, moveChangedIdentifier, cancellationToken).ConfigureAwait(false);
                        if (parentData != null)
                        {
                            // Merges parents like the changed rows; the counts after this merge
                            // replace those set before.
                            var (parentRowsCount, parentFilteredRowsCount) = await CacheAdapter.UpdateRecordsAsync(
                                            CacheArguments,
                                            parentData.DataSchema[0],
                                            SessionData.TableSchema,
                                            SessionData.DataAdjuster,
                                            SessionData.ColumnChecked,
                                            SessionData.ColumnCheckedOrder,
                                            filterCondition: SessionData.FilterCondition,
                                            filterColumns: SessionData.FilterColumns,
                                            SessionData.DataGuid.ToString(),
                                            exLinks: SessionData.ExLinks,
                                            cancellationToken: cancellationToken)
                                        .ConfigureAwait(false);
                            SessionData.RowsCount = parentRowsCount;
                            SessionData.FilteredRowsCount = parentFilteredRowsCount;

                            // The parents' links are added to the updated-link list, with
                            // duplicates removed by Union.
                            if (parentFiltering != null) changedFiltering = changedFiltering.Union(parentFiltering).ToList();


                        }
                    }
                }

                // After the merge the active sort is applied again. The filter argument is null
                // when the session has a filter and empty otherwise, matching the convention of
                // the internal filter and sort method.
                if (SessionData.SortColumns?.Length > 0)
                {
                    await CacheAdapter.BuildClientDataTableAsync(
                                    CacheArguments,
                                    SessionData.TableSchema,
                                    SessionData.ColumnChecked,
                                    SessionData.ColumnCheckedOrder,
                                    SessionData.SortColumns,
                                    SessionData.DefaultSortColumns,
                                    filterCondition: SessionData.HasFilter ? null : string.Empty,
                                    SessionData.FilterColumns,
                                    SessionData.DataAdjuster,
                                    initial: false,
                                    SessionData.RowsCount,
                                    exLinks: SessionData.ExLinks,
                                    dataBase: SessionData.DataGuid.ToString(),
                                    cancellationToken)
                                .ConfigureAwait(false);
                }

                // The diff needs the snapshot from before the update, which exists only when page
                // was given.
                if (page != null)
                {
                    var isRowsAdded = false;
                    var rowsAddedIds = new List<long>();
                    var rowsRemovedIds = new List<long>();
                    var rowsUpdatedIds = new List<long>();
                    var tableWithLinksNew = await LoadKeysAndLinksAsync().ConfigureAwait(false);
                    // Only the rows both snapshots share are compared position by position.
                    var tablesCount = Math.Min(tableWithLinksOld.Rows.Count, tableWithLinksNew.Rows.Count);
                    for (var i = 0; i < tablesCount; i++)
                    {
                        var rowOld = tableWithLinksOld.Rows[i];
                        var rowNew = tableWithLinksNew.Rows[i];
                        // Any difference in id, close code or, when present, unique close code at
                        // the same position means rows shifted. The loop stops, and the method
                        // returns null instead of id lists.
                        if (!(
                                object.Equals(rowOld[CacheAdapter.ColumnId], rowNew[CacheAdapter.ColumnId])
                                && object.Equals(rowOld[closeCode], rowNew[closeCode])
                                && (!closeCodeUniquePresented || object.Equals(rowOld[closeCodeUnique], rowNew[closeCodeUnique]))
                        ))
                        {
                            isRowsAdded = true;
                            break;
                        }
                        // A row whose link was written in this update and that stayed in place is
                        // reported as updated.
                        if (changedFiltering.Contains(rowNew[closeCode].ToString()))
                        {
                            rowsUpdatedIds.Add(Convert.ToInt64(rowNew[CacheAdapter.ColumnId]));
                        }
                    }
                    // With an unchanged prefix, only the tail differs. For example, an old page of
                    // 10 rows and a new one of 12 report the ids of rows 10 and 11 as added; 12
                    // old and 10 new report the old rows 10 and 11 as removed.
                    if (!isRowsAdded)
                    {
                        if (tableWithLinksOld.Rows.Count <= tableWithLinksNew.Rows.Count)
                        {
                            for (var i = tableWithLinksOld.Rows.Count; i < tableWithLinksNew.Rows.Count; i++)
                            {
                                var rowNew = tableWithLinksNew.Rows[i];
                                rowsAddedIds.Add(Convert.ToInt64(rowNew[CacheAdapter.ColumnId]));
                            }
                        }
                        else
                        {
                            for (var i = tableWithLinksNew.Rows.Count; i < tableWithLinksOld.Rows.Count; i++)
                            {
                                var rowOld = tableWithLinksOld.Rows[i];
                                rowsRemovedIds.Add(Convert.ToInt64(rowOld[CacheAdapter.ColumnId]));
                            }
                        }
                        changed = new Tuple<long[], long[], long[]>(rowsUpdatedIds.ToArray(), rowsAddedIds.ToArray(), rowsRemovedIds.ToArray());
                    }
                }
            }
            finally
            {
                // Puts back the caller's empty or null column list, which was replaced with the
                // full list above, even when loading or merging throws.
                if (filterColumns == null || filterColumns.Length == 0)
                {
                    identifier.FilterData.Columns = filterColumns;
                }
            }

            return changed;
        }

        /// <summary>
        /// Writes the identifier's links to the cache and, at the same time, loads their current
        /// rows into a side database named after the session GUID with "_changed" appended. It
        /// returns the loaded outcome and the list WriteLinksAsync produced.
        /// </summary>
        private async Task<Tuple<TOutcome, List<string>>> LoadDataByLinksAsync(CommandArguments arguments, DocumentListIdentifier identifier, CancellationToken cancellationToken)
        {
            TOutcome changedData = null;
            List<string> changedFiltering = null;
            // A local source linked to the caller's token lets one failure cancel the load; the
            // link write doesn't get a token.
            using var cts = new CancellationTokenSource();
            CancellationToken ctsToken = cts.Token;
            CancellationToken callerToken = cancellationToken;
            using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ctsToken, callerToken);
            CancellationToken cancellationTokenLinked = linkedCts.Token;
            var actTasks = new List<Task>();
            // The close-code column definition from the cached schema tells WriteLinksAsync how to
            // write the link values.
            var columnCloseCode = SessionData.TableSchema[SessionData.DataAdjuster.CloseCode];
            var writeLinksTask = CacheAdapter.WriteLinksAsync(columnCloseCode, identifier.Values, identifier.Links);
            actTasks.Add(writeLinksTask);
            var loadDataTask = m_dataLoaderModel.LoadOutcomeAsync(
                    arguments,
                    CacheAdapter,
                    SessionData.DataGuid + "_changed",
                    SessionData.DataAdjuster.MergingCode,
                    SessionData.DataAdjuster,
                    onCacheLoaded: null,
                    onDbLoadedFinish: null,
                    cancellationToken: cancellationTokenLinked);
            actTasks.Add(loadDataTask);
            // Waits for both tasks in whatever order they finish, so a failure in either is seen
            // as soon as it happens.
            while (actTasks.Any())
            {
                try
                {
                    var task = await Task.WhenAny(actTasks).ConfigureAwait(false);
                    actTasks.Remove(task);
                    if (task == writeLinksTask)
                    {
                        // Awaiting again just takes the finished task's result, the list of links
                        // that were written.
                        changedFiltering = await writeLinksTask;
                    }
                    else
                    {
                        await task;
                    }
                }
                catch
                {
                    // Cancelling the local source cancels the still-running load through the
                    // linked token before the exception goes on to the caller.
                    cts.Cancel();
                    throw;
                }
            }
            // Both tasks have completed by now, so reading Result doesn't block.
            changedData = loadDataTask.Result;
            return Tuple.Create(changedData, changedFiltering);
        }

        /// <summary>
        /// Uses the session's filter state as the filter flag.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            long offset,
            int limit,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            return await GetDataAsync(offset, limit, SessionData.HasFilter, cancellationToken)
                        .ConfigureAwait(false);
        }
        /// <summary>
        /// Requests the columns captured at load, so the internal id column removed there isn't
        /// among them.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            long offset,
            int limit,
            bool withFilter,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            return await GetDataAsync(
                            SessionData?.Columns,
                            offset,
                            limit,
                            withFilter,
                            checkedValue: null,
                            cancellationToken)
                        .ConfigureAwait(false);
        }
        /// <summary>
        /// Passes the marking column together with checkedValue; null asks for no marking
        /// condition, and 1 is used by the checked-row queries below.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            string[] columns,
            long offset,
            int limit,
            bool withFilter,
            int? checkedValue,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            // Unlike the other checks, this one also handles a null SessionData.
            if (SessionData == null || SessionData.DataGuid == Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }
            return await CacheAdapter.GetDataAsync(
                            CacheArguments,
                            tableSchema: SessionData.TableSchema,
                            columns,
                            columnChecked: SessionData.ColumnChecked,
                            checkedValue,
                            SessionData.DataAdjuster,
                            offset, limit,
                            exLinks: SessionData.ExLinks,
                            dataBase: SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the session's filter state, like the paging overload.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            string[] columns,
            long[] recordIds,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return await GetDataAsync(columns, recordIds, SessionData.HasFilter, cancellationToken)
                            .ConfigureAwait(false);
        }
        /// <summary>
        /// Reads specific cache records by their record ids instead of by position.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataAsync(
            string[] columns,
            long[] recordIds,
            bool withFilter,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (SessionData.DataGuid == Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }
            return await CacheAdapter.GetDataAsync(
                            CacheArguments,
                            tableSchema: SessionData.TableSchema,
                            columns,
                            SessionData.DataAdjuster,
                            recordIds,
                            exLinks: SessionData.ExLinks,
                            dataBase: SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Passes the session's adjuster and links to find cache rows by their link values.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetDataByLinksAsync(
            string[] columns,
            int[] links,
            bool withFilter,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (SessionData.DataGuid == Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }

           
            return await CacheAdapter.GetDataByLinksAsync(
                            CacheArguments,
                            SessionData.DataAdjuster,
                            links,
                            exLinks: SessionData.ExLinks,
                            dataBase: SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Turns a link and an optional unique key into the cache record id, for example to locate
        /// a document in the client table.
        /// </summary>
        public async Task<long> GetRecordIdAsync(int? link, object linkUnique, CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == Guid.Empty)
            {
                throw new Exception("Нет сеансовых данных");
            }
            return await CacheAdapter.GetRecordIdAsync(
                                CacheArguments,
                                SessionData.TableSchema,
                                SessionData.DataAdjuster,
                                link,
                                linkUnique,
                                SessionData.DataGuid.ToString(),
                                cancellationToken)
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// Needs both tree columns, which LoadAsync takes from the identifier's RelKey and RelUp;
        /// either one missing throws before the adapter is called.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetBranchAsync(
            string[] columns,
            int? parentLink,
            bool withFilter,
            CancellationToken cancellationToken)
        {
            if (SessionData.DataGuid == Guid.Empty)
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
                                columns,
                                SessionData.ColumnRelKey,
                                SessionData.ColumnRelUp,
                                SessionData.DataAdjuster,
                                SessionData.ExLinks,
                                SessionData.DataGuid.ToString(),
                                cancellationToken)
                             .ConfigureAwait(false);
        }

        /// <summary>
        /// Reads rows marked with 1, passing -1 for both offset and limit and no column list.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedRecordsAsync(
            bool withFilter,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return await GetDataAsync(
                                columns: null,
                                offset: -1,
                                limit: -1,
                                withFilter && SessionData.HasFilter,
                                checkedValue: 1,
                                cancellationToken)
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// The same marked-row read, with the close-code column only.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedLinksAsync(
            bool withFilter,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return await GetDataAsync(
                                new[] { SessionData.DataAdjuster.CloseCode },
                                offset: -1,
                                limit: -1,
                                withFilter && SessionData.HasFilter,
                                checkedValue: 1,
                                cancellationToken)
                             .ConfigureAwait(false);
        }

        /// <summary>
        /// Like the query above, with OBJECT added as a second column.
        /// </summary>
        public async Task<SchemableRelationalOutcome> GetCheckedLinks2Async(
           bool withFilter,
           CancellationToken cancellationToken = default(CancellationToken))
        {
            return await GetDataAsync(
                                new string[] { SessionData.DataAdjuster.CloseCode, "OBJECT" },
                                offset: -1,
                                limit: -1,
                                withFilter && SessionData.HasFilter,
                                checkedValue: 1,
                                cancellationToken)
                             .ConfigureAwait(false);
        }

        /// <summary>
        /// Applies markings described by a table; the adjuster is passed so the adapter can match
        /// its rows.
        /// </summary>
        public async Task MarkRecordsAsync(
            DataTable tableMarked,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            await CacheAdapter.MarkRecordsAsync(
                            CacheArguments,
                            SessionData.DataAdjuster,
                            SessionData.ColumnChecked,
                            SessionData.ColumnCheckedOrder,
                            tableMarked,
                            SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Sets the marking on one id list and clears it on the other, in a single call.
        /// </summary>
        public async Task MarkRecordsAsync(
            long[] checkedIds,
            long[] uncheckedIds,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            await CacheAdapter.MarkRecordsAsync(
                            CacheArguments,
                            SessionData.ColumnChecked,
                            SessionData.ColumnCheckedOrder,
                            checkedIds,
                            uncheckedIds,
                            SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Changes the marking of one record in the given mode.
        /// </summary>
        public async Task MarkRecordsAsync(
            long recordId,
            CheckingMode mode,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            await CacheAdapter.MarkRecordsAsync(
                            CacheArguments,
                            SessionData.ColumnChecked,
                            SessionData.ColumnCheckedOrder,
                            recordId,
                            mode,
                            SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the session's filter state as the filter flag.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            return await CalculateCheckedSummariesAsync(
                                SessionData.HasFilter,
                                cancellationToken)
                            .ConfigureAwait(false);
        }
        /// <summary>
        /// Sums only marked rows, so both the summary columns and the marking column must be set in
        /// the session.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(
            bool withFilter,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }
            if (string.IsNullOrEmpty(SessionData.ColumnChecked))
            {
                throw new Exception("Не определена колонка маркировки");
            }
            return await CacheAdapter.CalculateSummariesAsync(
                            CacheArguments,
                            SessionData.TableSchema,
                            SessionData.DataAdjuster,
                            SessionData.SummariesColumns.ToArray(),
                            SessionData.ColumnChecked,
                            checkedOnly: true,
                            exLinks: SessionData.ExLinks,
                            dataBase: SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Sums every row over the session's summary columns; the marking column is passed with
        /// checkedOnly set to false.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }
            return await CacheAdapter.CalculateSummariesAsync(
                            CacheArguments,
                            SessionData.TableSchema,
                            SessionData.DataAdjuster,
                            SessionData.SummariesColumns.ToArray(),
                            SessionData.ColumnChecked,
                            checkedOnly: false,
                            exLinks: SessionData.ExLinks,
                            dataBase: SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the overload's task directly, without awaiting it.
        /// </summary>
        public Task<SchemableRelationalOutcome> CalculateSummariesAsync(
            string[] columns,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            return CalculateSummariesAsync(columns, SessionData.HasFilter, cancellationToken);
        }
        /// <summary>
        /// The caller's columns replace the session's summary columns; a null or empty list throws.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateSummariesAsync(
            string[] columns,
            bool withFilter,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            if (columns == null || columns.Length == 0)
            {
                throw new ArgumentNullException(nameof(columns));
            }
            return await CacheAdapter.CalculateSummariesAsync(
                            CacheArguments,
                            SessionData.TableSchema,
                            SessionData.DataAdjuster,
                            columns,
                            SessionData.ColumnChecked,
                            checkedOnly: false,
                            exLinks: SessionData.ExLinks,
                            dataBase: SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the session's summary columns as the sum columns and throws when none are set.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(
            Dictionary<string, bool> groupingColumns,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            if (SessionData.SummariesColumns == null || SessionData.SummariesColumns.Count == 0)
            {
                throw new Exception("Не определены колонки для расчета");
            }
            return await CalculateTotalsAsync(groupingColumns, SessionData.SummariesColumns.ToArray(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Groups by the dictionary's keys, with each key's boolean passed on to the adapter, and
        /// sums sumColumns. The marking column and links come from the session.
        /// </summary>
        public async Task<SchemableRelationalOutcome> CalculateTotalsAsync(
            Dictionary<string, bool> groupingColumns,
            string[] sumColumns,
            CancellationToken cancellationToken = default(CancellationToken)
            )
        {
            return await CacheAdapter.CalculateTotalsAsync(
                            CacheArguments,
                            SessionData.DataAdjuster,
                            groupingColumns,
                            sumColumns,
                            columnChecked: SessionData.ColumnChecked,
                            exLinks: SessionData.ExLinks,
                            dataBase: SessionData.DataGuid.ToString(),
                            cancellationToken)
                        .ConfigureAwait(false);
        }

        #region Методы: ListCacheServiceSQLite.Внеоперационные

        /// <summary>
        /// Returns an empty result without writing anything.
        /// </summary>
        public Task<EmptyResult> SaveToCacheAsync(CommandArguments arguments, CacheTables cacheTables, CacheInfo cacheInfo, DocumentListAdjuster dataAdjuster, bool concurrent, CancellationToken cancellationToken)
        {
            return Task.FromResult(new EmptyResult());
        }

        /// <summary>
        /// Completes without doing anything.
        /// </summary>
        public async Task SaveNonCachedDescAsync(DocumentListOutcome outcome, CancellationToken cancellationToken)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Always reports success.
        /// </summary>
        public Task<bool> InitializeAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Drops the session database only when one exists, then clears the schemas, column names
        /// and GUID, so later calls fail their no-session checks. SessionId, filter, sort and
        /// counts keep their values.
        /// </summary>
        public async Task CleanAsync(CancellationToken cancellationToken = default(CancellationToken))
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

        /// <summary>
        /// Returns an empty result without doing anything.
        /// </summary>
        public Task<EmptyResult> FinalizeSessionAsync(CommandArguments arguments, CacheInfo cacheInfo, string sessionId, bool concurrent, CancellationToken cancellationToken)
        {
            return Task.FromResult(new EmptyResult());
        }

        public async Task CleanAllAsync(TimeSpan validityPeriod, CancellationToken cancellationToken = default(CancellationToken))
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Returns an already completed inner task, so a caller awaiting both levels finishes at
        /// once.
        /// </summary>
        public Task<Task> ResetCacheAsync(string server, string database, string[] objects, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(Task.CompletedTask);
        }

        /// <summary>
        /// Returns an empty result without deleting anything.
        /// </summary>
        public Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, string server, string database, int[] objects, CancellationToken cancellationToken)
        {
            return Task.FromResult(new EmptyResult());
        }

        /// <summary>
        /// Reports success only when the cache arguments name SQLite as the data source; no version
        /// is stored.
        /// </summary>
        public Task<bool> TrySetVersionAsync(string server, string database, string version, CancellationToken cancellationToken)
        {
            return Task.FromResult(CacheArguments.DataSourceType == DataSourceTypes.Sqlite);
        }

        /// <summary>
        /// Always returns null, not an empty array.
        /// </summary>
        public Task<ListCacheObject[]> GetObjectsAsync(string server, string database, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult((ListCacheObject[])null);
        }

        /// <summary>
        /// All parameters except the token are ignored; it only cleans this session.
        /// </summary>
        public async Task ClearCacheStampsAsync(int percentage, string objectCode, CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
        {
            await CleanAsync(cancellationToken);
        }

        /// <summary>
        /// Completes without doing anything.
        /// </summary>
        public Task CleanDbAsync(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        #endregion

        #endregion
    }
}
