using System;

namespace Allabex.CacheManagerProvider
{
    /// <summary>
    /// The NoSQL cache is configured wrongly or cannot be used.
    /// </summary>
    public class NoSqlCacheException : Exception
    {
        public NoSqlCacheException(string message)
            : base(message)
        {
        }

        public NoSqlCacheException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
