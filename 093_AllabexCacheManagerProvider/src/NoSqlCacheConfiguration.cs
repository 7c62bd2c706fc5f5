using System;

namespace Allabex.CacheManagerProvider
{
    /// <summary>
    /// The NoSQL cache setting read as "type:connection", for example "redis:127.0.0.1:6379" or
    /// "memory".
    /// </summary>
    public class NoSqlCacheConfiguration
    {
        public NoSqlCacheConfiguration(NoSqlCacheType cacheType, string connection)
        {
            CacheType = cacheType;
            Connection = connection;
        }

        /// <summary>
        /// Kind of store.
        /// </summary>
        public NoSqlCacheType CacheType { get; }

        /// <summary>
        /// Connection of the store (for Redis, its configuration string); for an unknown kind,
        /// the whole setting as given.
        /// </summary>
        public string Connection { get; }

        /// <summary>
        /// An empty setting means the memory cache; a type that is not known gives
        /// <see cref="NoSqlCacheType.None"/> with the setting kept in <see cref="Connection"/>.
        /// </summary>
        public static NoSqlCacheConfiguration Parse(string configuration)
        {
            if (string.IsNullOrWhiteSpace(configuration))
            {
                return new NoSqlCacheConfiguration(NoSqlCacheType.Memory, string.Empty);
            }

            var value = configuration.Trim();
            var separator = value.IndexOf(':');
            var typeName = separator < 0 ? value : value.Substring(0, separator);
            var connection = separator < 0 ? string.Empty : value.Substring(separator + 1).Trim();

            if (Enum.TryParse(typeName.Trim(), true, out NoSqlCacheType cacheType)
                && cacheType != NoSqlCacheType.None
                && Enum.IsDefined(typeof(NoSqlCacheType), cacheType))
            {
                return new NoSqlCacheConfiguration(cacheType, connection);
            }

            return new NoSqlCacheConfiguration(NoSqlCacheType.None, value);
        }
    }
}
