using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.DbClient
{
    /// <summary>
    /// Helpers on an open connection.
    /// </summary>
    public static class DbConnectionExtensions
    {
        /// <summary>
        /// A data adapter of the connection's provider whose commands run on this connection.
        /// </summary>
        public static Task<DbDataAdapter> CreateDataAdapterAsync(this DbConnection connection, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var factory = DbProviderFactories.GetFactory(connection);
            var adapter = factory.CreateDataAdapter() ?? new DbConnectionDataAdapter();
            adapter.SelectCommand = connection.CreateCommand();
            return Task.FromResult(adapter);
        }

        /// <summary>
        /// Adapter for providers that have none of their own; it only carries the connection's
        /// commands.
        /// </summary>
        private sealed class DbConnectionDataAdapter : DbDataAdapter
        {
        }
    }
}
