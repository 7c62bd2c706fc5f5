/*
 * Declares two interfaces. One is a provider that hands out a list-cache service for a document
 * id. The other is that service, which extends the core IListCacheService with the same three type
 * parameters and constraints. The service exposes its session, settings, queue and version context
 * as read-only properties. It also offers loading, filtering and sorting, paged and id-based
 * reads, marking of checked records, summaries and totals, saving, and several levels of cleanup.
 * Most query overloads take neither CommandArguments nor a database name, unlike the SQLite
 * adapter, so the caller relies on the service instance to supply that context.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Webservice.Client.LongCommands;
using Allabex.WebNext.ListCache.Models;
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.WebNext.ListCache.SqlFilter;

namespace Allabex.WebNext.ListCache.Abstract
{
    /// <summary>
    /// Провайдер различных специфичных кэшей
    /// </summary>
    public interface IListCacheServiceProvider<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        /// <summary>
        /// Извлечь кэш по идентификатору документа
        /// </summary>
        IListCacheService<TAdapter, TIdentifier, TOutcome> GetCache(string documentId);
    }

    /// <summary>
    /// Системные функции для работы
    /// </summary>
    public interface IListCacheService<TAdapter, TIdentifier, TOutcome> : Allabex.Core.ListCache.Abstract.IListCacheService<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        /// <summary>
        /// Объект данных сессии
        /// </summary>
        ListCacheSessionData SessionData { get; }

        /// <summary>
        /// Идентификатор текущей сессии
        /// </summary>
        string SessionId { get; }

        /// <summary>
        /// Версия кэша
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// Имя пользователя, создавшего кэш
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// Наименование очереди
        /// </summary>
        string QueueName { get; }

        /// <summary>
        /// Суффикс очереди с потоком кэширования
        /// </summary>
        string SubQueuePostfix { get; }

        /// <summary>
        /// Наименование задачи
        /// </summary>
        string TaskName { get; }

        /// <summary>
        /// Флаг необходимости ожидания между клиентами при кэшировании
        /// </summary>
        bool Exclusive { get; }

        /// <summary>
        /// Аргументы для контекста
        /// </summary>
        CommandArguments CacheArguments { get; }

        /// <summary>
        /// Настройки кэша
        /// </summary>
        ListCacheSettings Settings { get; }

        /// <summary>
        /// SessionData has only a getter on the interface, so this method is the only way the
        /// contract offers to replace it.
        /// </summary>
        void SetSessionData(ListCacheSessionData data);

        /// <summary>
        /// Событие хода загрузки данных
        /// </summary>
        event EventHandler<LoadingProgressEventArgs> DataLoadingProgress;

        /// <summary>
        /// Загрузить данные в кэш
        /// </summary>
        Task<Tuple<DocumentListOutcome, Task<DocumentListOutcome>, Task>> LoadAsync(CommandArguments arguments, DocumentListIdentifier identifier, string clientId,
            bool awaitNocache = false, DocumentsListFilterObject objFilter = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Refilters and resorts using the settings carried by a list identifier. All four
        /// overloads return an int count.
        /// </summary>
        Task<int> FilterAndSortAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default);

        /// <summary>
        /// Filter given as a filter object, with explicit sort columns.
        /// </summary>
        Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default);

        /// <summary>
        /// Filter given as raw condition text, together with the property names and column names it
        /// uses.
        /// </summary>
        Task<int> FilterAndSortAsync(string filterCondition, IEnumerable<string> filterProperties, string[] filterColumns, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default);

        /// <summary>
        /// Filter object with an explicit set of filter columns.
        /// </summary>
        Task<int> FilterAndSortAsync(DocumentsListFilterObject objFilter, string[] filterColumns, Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sorts only, and unlike the FilterAndSortAsync overloads it returns no count.
        /// </summary>
        Task SortAsync(Tuple<string, bool>[] sortColumns, CancellationToken cancellationToken = default);

        /// <summary>
        /// Актулизировать состояние удаленных, новых и измененных записей в кэше
        /// </summary>
        Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync(DataSource dataSource, DocumentListIdentifier identifier,
            Tuple<long, int> page = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Overload that takes CommandArguments instead of a DataSource and identifier. page is a
        /// (long, int) pair, the same types as offset and limit in GetDataAsync, and may be left
        /// null.
        /// </summary>
        Task<Tuple<long[], long[], long[]>> UpdateRecordsAsync(CommandArguments arguments, Tuple<long, int> page = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// The shortest paging form, with no column list and no filter flag.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataAsync(long offset, int limit, CancellationToken cancellationToken = default);

        /// <summary>
        /// withFilter chooses whether the current filter applies to the page.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataAsync(long offset, int limit, bool withFilter, CancellationToken cancellationToken = default);

        /// <summary>
        /// The fullest paging form: explicit columns plus a nullable checkedValue.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long offset, int limit, bool withFilter, int? checkedValue, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads by record ids, without the filter flag.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long[] recordIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads by record ids, with the filter flag.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataAsync(string[] columns, long[] recordIds, bool withFilter, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads by int links rather than by long record ids.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataByLinksAsync(string[] columns, int[] links, bool withFilter, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike most members here, the cancellation token has no default and must be passed.
        /// </summary>
        Task<long> GetRecordIdAsync(int? link, object linkUnique, CancellationToken cancellationToken);

        /// <summary>
        /// parentLink is nullable, so a call can pass no parent link. The token has no default here
        /// either.
        /// </summary>
        Task<SchemableRelationalOutcome> GetBranchAsync(string[] columns, int? parentLink, bool withFilter, CancellationToken cancellationToken);

        /// <summary>
        /// Reads the checked records. The three checked-record readers differ only in their method
        /// name, not in their parameters.
        /// </summary>
        Task<SchemableRelationalOutcome> GetCheckedRecordsAsync(bool withFilter, CancellationToken cancellationToken = default);

        Task<SchemableRelationalOutcome> GetCheckedLinksAsync(bool withFilter, CancellationToken cancellationToken = default);

        Task<SchemableRelationalOutcome> GetCheckedLinks2Async(bool withFilter, CancellationToken cancellationToken = default);

        /// <summary>
        /// Marks records from a DataTable.
        /// </summary>
        Task MarkRecordsAsync(DataTable tableMarked, CancellationToken cancellationToken = default);

        /// <summary>
        /// Marks records from two id arrays, one checked and one unchecked, in a single call.
        /// </summary>
        Task MarkRecordsAsync(long[] checkedIds, long[] uncheckedIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Marks one record, with the CheckingMode choosing the change.
        /// </summary>
        Task MarkRecordsAsync(long recordId, CheckingMode mode, CancellationToken cancellationToken = default);

        /// <summary>
        /// The summary and total overloads narrow step by step, adding the checked filter, explicit
        /// columns or grouping.
        /// </summary>
        Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(CancellationToken cancellationToken = default);

        Task<SchemableRelationalOutcome> CalculateCheckedSummariesAsync(bool withFilter, CancellationToken cancellationToken = default);

        Task<SchemableRelationalOutcome> CalculateSummariesAsync(CancellationToken cancellationToken = default);

        Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, CancellationToken cancellationToken = default);

        Task<SchemableRelationalOutcome> CalculateSummariesAsync(string[] columns, bool withFilter, CancellationToken cancellationToken = default);

        /// <summary>
        /// Grouping columns come as a name-to-bool dictionary. The next overload adds an explicit
        /// list of summed columns.
        /// </summary>
        Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns, CancellationToken cancellationToken = default);

        Task<SchemableRelationalOutcome> CalculateTotalsAsync(Dictionary<string, bool> groupingColumns, string[] sumColumns, CancellationToken cancellationToken = default);

        /// <summary>
        /// Сохранить в кэше
        /// </summary>
        Task<EmptyResult> SaveToCacheAsync(CommandArguments arguments, CacheTables cacheTables, CacheInfo cacheInfo, DocumentListAdjuster dataAdjuster,
            bool concurrent, CancellationToken cancellationToken);

        /// <summary>
        /// Takes the outcome of a load to store alongside the cache.
        /// </summary>
        Task SaveNonCachedDescAsync(DocumentListOutcome outcome, CancellationToken cancellationToken);

        /// <summary>
        /// Инициализация формата кэша
        /// </summary>
        Task<bool> InitializeAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Cleanup of this cache instance. CleanAllAsync and CleanDbAsync work more broadly.
        /// </summary>
        Task CleanAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Закрыть сессию
        /// </summary>
        Task<EmptyResult> FinalizeSessionAsync(CommandArguments arguments, CacheInfo cacheInfo, string sessionId,
            bool concurrent, CancellationToken cancellationToken);

        /// <summary>
        /// validityPeriod is a TimeSpan that bounds which cached entries the sweep covers.
        /// </summary>
        Task CleanAllAsync(TimeSpan validityPeriod, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns Task&lt;Task&gt;. Awaiting the outer task yields an inner task, and that inner
        /// task must also be awaited to observe completion or errors.
        /// </summary>
        Task<Task> ResetCacheAsync(string server, string database, string[] objects, CancellationToken cancellationToken = default);

        /// <summary>
        /// Objects are passed as int ids here, while ResetCacheAsync takes them as strings.
        /// </summary>
        Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, string server, string database, int[] objects, CancellationToken cancellationToken);


        /// <summary>
        /// The version is passed as a string, while the Version property is a System.Version. The
        /// bool result reports whether the set took effect.
        /// </summary>
        Task<bool> TrySetVersionAsync(string server, string database, string version, CancellationToken cancellationToken);

        /// <summary>
        /// Lists the cached objects held for one server and database pair.
        /// </summary>
        Task<ListCacheObject[]> GetObjectsAsync(string server, string database, CancellationToken cancellationToken = default);

        /// <summary>
        /// percentage is an int, applied to the stamps of one object code.
        /// </summary>
        Task ClearCacheStampsAsync(int percentage, string objectCode, CommandArguments arguments, CancellationToken cancellationToken = default);

        /// <summary>
        /// The token is required here, unlike in CleanAsync and CleanAllAsync.
        /// </summary>
        Task CleanDbAsync(CancellationToken cancellationToken);
    }
}
