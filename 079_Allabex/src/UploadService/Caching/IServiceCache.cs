/*
 * Defines a key-to-object cache: Insert adds entries with no expiry, an absolute deadline, a
 * sliding window or both, and Get looks entries up by key.
 */
using System;

namespace Allabex.UploadService.Caching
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
