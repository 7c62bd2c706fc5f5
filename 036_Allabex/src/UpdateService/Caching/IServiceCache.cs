/*
 * Stores and fetches objects by string key, with optional absolute or sliding expiration, or both.
 */
using System;

namespace Allabex.UpdateService.Caching
{
    public interface IServiceCache
    {
        void Insert(string key, object value);
        void Insert(string key, object value, DateTime absoluteExpiration);
        void Insert(string key, object value, TimeSpan slidingExpiration);
        void Insert(string key, object value, DateTime absoluteExpiration, TimeSpan slidingExpiration);
        object Get(string key);
    }
}
