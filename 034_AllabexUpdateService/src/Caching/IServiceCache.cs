/*
 * Abstracts a key-value cache whose entries can have no expiry, an absolute deadline, a sliding
 * window, or both.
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
