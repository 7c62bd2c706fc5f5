using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.ListCache.Abstract
{
    /// <summary>
    /// Cache of the document lists of the databases.
    /// </summary>
    public interface IListCacheService<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        /// <summary>
        /// Drops the cache of the named objects of the database.
        /// </summary>
        Task<Task> ResetCacheAsync(string server, string database, string[] objects, CancellationToken cancellationToken = default);

        /// <summary>
        /// Cached lists of the database.
        /// </summary>
        Task<ListCacheObject[]> GetObjectsAsync(string server, string database, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the version the cache of the database is kept for; the result says whether it was set.
        /// </summary>
        Task<bool> TrySetVersionAsync(string server, string database, string version, CancellationToken cancellationToken);
    }
}
