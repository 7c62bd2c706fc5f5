namespace Allabex.CacheManagerProvider
{
    /// <summary>
    /// Kind of store behind a NoSQL cache.
    /// </summary>
    public enum NoSqlCacheType
    {
        /// <summary>
        /// The setting names no known store.
        /// </summary>
        None = 0,

        /// <summary>
        /// The memory of this process; not shared with other processes.
        /// </summary>
        Memory,

        /// <summary>
        /// A Redis server.
        /// </summary>
        Redis,

        /// <summary>
        /// A local SQLite file.
        /// </summary>
        Sqlite
    }
}
