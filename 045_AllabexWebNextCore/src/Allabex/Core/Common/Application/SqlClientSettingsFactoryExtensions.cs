using System;
using Allabex.DbClient.Configuration;

namespace Allabex.Core.Common.Application
{
    /// <summary>
    /// The connection profiles of the application (the factory of their client settings by name).
    /// </summary>
    public static class SqlClientSettingsFactoryExtensions
    {
        /// <summary>
        /// The client settings of the application's own (default) connection profile.
        /// </summary>
        public static SqlClientSettings GetSqlSettings(this Func<string, SqlClientSettings> sqlSettingsFactory)
        {
            return sqlSettingsFactory(null);
        }
    }
}
