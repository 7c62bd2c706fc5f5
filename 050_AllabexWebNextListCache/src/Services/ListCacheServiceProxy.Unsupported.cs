/*
 * Each cache-contract member declared here throws NotSupportedException that names the member, and
 * builds it through NotOffered. Every body is an expression-bodied throw rather than a returned
 * faulted task. The exception is therefore raised by the call itself, before the caller gets any
 * task to await. None of these members reads or changes proxy state, so calling them in any order
 * has the same effect.
 */
namespace Allabex.WebNext.ListCache.Services
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Core.Data;
    using Core.DomainObjects;
    using Core.DomainObjects.Adapters;
    using Core.DomainObjects.Caching;
    using Core.DomainObjects.Results;

    /// <summary>
    /// The members of the cache contract the remote list service runs for itself (its own cache
    /// tables, versions and sessions); the proxy does not offer them, as its older copy
    /// (ListCacheServiceProxy.NonGeneric.cs) did not.
    /// </summary>
    public partial class ListCacheServiceProxy<TAdapter, TIdentifier, TOutcome>
    {
        /// <summary>
        /// Builds the exception without throwing it; the members below throw it. The message starts
        /// with the member name, so nameof(InitializeAsync) gives a message beginning
        /// "InitializeAsync:".
        /// </summary>
        private NotSupportedException NotOffered(string member) =>
            new NotSupportedException($"{member}: the remote list service keeps its cache itself.");

        /// <summary>
        /// A try/catch placed only around an await of this call would not catch the exception. The
        /// throw happens while the call expression is evaluated, not when the task is awaited.
        /// </summary>
        public Task<EmptyResult> SaveToCacheAsync(CommandArguments arguments, CacheTables cacheTables, CacheInfo cacheInfo, DocumentListAdjuster dataAdjuster,
            bool concurrent, CancellationToken cancellationToken) => throw NotOffered(nameof(SaveToCacheAsync));

        public Task SaveNonCachedDescAsync(DocumentListOutcome outcome, CancellationToken cancellationToken) => throw NotOffered(nameof(SaveNonCachedDescAsync));

        public Task<bool> InitializeAsync(CancellationToken cancellationToken = default) => throw NotOffered(nameof(InitializeAsync));

        public Task MarkRecordsAsync(long recordId, CheckingMode mode, CancellationToken cancellationToken = default) => throw NotOffered(nameof(MarkRecordsAsync));

        public Task<EmptyResult> FinalizeSessionAsync(CommandArguments arguments, CacheInfo cacheInfo, string sessionId, bool concurrent,
            CancellationToken cancellationToken) => throw NotOffered(nameof(FinalizeSessionAsync));

        /// <summary>
        /// No Task&lt;Task&gt; is ever created here: the throw happens before any task exists, so a
        /// caller holding the result never receives a value.
        /// </summary>
        public Task<Task> ResetCacheAsync(string server, string database, string[] objects, CancellationToken cancellationToken = default) =>
            throw NotOffered(nameof(ResetCacheAsync));

        public Task<EmptyResult> DeleteCacheAsync(CommandArguments arguments, string server, string database, int[] objects, CancellationToken cancellationToken) =>
            throw NotOffered(nameof(DeleteCacheAsync));

        public Task<ListCacheObject[]> GetObjectsAsync(string server, string database, CancellationToken cancellationToken = default) =>
            throw NotOffered(nameof(GetObjectsAsync));

        public Task ClearCacheStampsAsync(int percentage, string objectCode, CommandArguments arguments, CancellationToken cancellationToken = default) =>
            throw NotOffered(nameof(ClearCacheStampsAsync));
    }
}
