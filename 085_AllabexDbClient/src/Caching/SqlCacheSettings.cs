using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Allabex.DbClient.Caching
{
    /// <summary>
    /// Where a SQL cache lives and how its entries expire, read from one setting string of
    /// "key=value" pairs separated by ';': DataSourceType names the server kind (for example
    /// PostgreSQL or SQLite), ExpirationMode and ExpirationTimeout (seconds) the expiry, and the
    /// remaining pairs are the connection string of that server kind. Example:
    /// "DataSourceType=SQLite;Data Source=cache/cache.db3;ExpirationMode=Default;ExpirationTimeout=3600".
    /// </summary>
    public class SqlCacheSettings
    {
        public const string DATA_SOURCE_TYPE_KEY = "DataSourceType";
        public const string EXPIRATION_MODE_KEY = "ExpirationMode";
        public const string EXPIRATION_TIMEOUT_KEY = "ExpirationTimeout";

        public SqlCacheSettings(DbAccessProvider dbAccessProvider, string sqlCache)
        {
            var pairs = (sqlCache ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToList();

            string Take(string key)
            {
                var pair = pairs.FirstOrDefault(p => string.Equals(p[0].Trim(), key, StringComparison.OrdinalIgnoreCase));
                if (pair == null) return null;
                pairs.Remove(pair);
                return pair.Length > 1 ? pair[1].Trim() : string.Empty;
            }

            var dataSourceType = Take(DATA_SOURCE_TYPE_KEY);
            var expirationMode = Take(EXPIRATION_MODE_KEY);
            var expirationTimeout = Take(EXPIRATION_TIMEOUT_KEY);

            ExpirationSettings = new ExpirationSettings(
                string.IsNullOrEmpty(expirationMode) ? ExpirationMode.Default : (ExpirationMode)Enum.Parse(typeof(ExpirationMode), expirationMode, true),
                string.IsNullOrEmpty(expirationTimeout) ? TimeSpan.Zero : TimeSpan.FromSeconds(int.Parse(expirationTimeout, NumberStyles.None, CultureInfo.InvariantCulture)));

            var type = string.IsNullOrEmpty(dataSourceType) ? DataSourceTypes.None : (DataSourceTypes)Enum.Parse(typeof(DataSourceTypes), dataSourceType, true);
            ConnectionString = string.Join(";", pairs.Select(p => string.Join("=", p)));
            ConnectionSettings = type == DataSourceTypes.None
                ? new ConnectionSettings()
                : dbAccessProvider.ResolveDbAccess(type).BuildConnectionSettings(ConnectionString);
        }

        /// <summary>
        /// Connection string of the cache database, without the cache keys.
        /// </summary>
        public string ConnectionString { get; }

        /// <summary>
        /// Settings of the connection to the cache database.
        /// </summary>
        public ConnectionSettings ConnectionSettings { get; }

        /// <summary>
        /// How the cache entries expire; Default with no timeout when the setting names none.
        /// </summary>
        public ExpirationSettings ExpirationSettings { get; }
    }
}
