using Allabex.Core.Data;

// Declared in the namespace its callers import (Allabex.DbClient); it lives here because
// CommandArguments is an Allabex.Core type and Allabex.DbClient may not depend on Allabex.Core.
namespace Allabex.DbClient
{
    /// <summary>
    /// Picks the database access from the command arguments.
    /// </summary>
    public static class DbAccessProviderExtensions
    {
        /// <summary>
        /// Access for the server kind of the arguments' connection settings.
        /// </summary>
        public static DbAccess ResolveDbAccess(this DbAccessProvider dbAccessProvider, CommandArguments arguments)
        {
            return dbAccessProvider.ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);
        }

        /// <summary>
        /// The database access of the data source's kind of server.
        /// </summary>
        public static DbAccess ResolveDbAccess(this DbAccessProvider dbAccessProvider, DataSource dataSource)
        {
            return dbAccessProvider.ResolveDbAccess(dataSource.DataSourceType);
        }
    }
}
