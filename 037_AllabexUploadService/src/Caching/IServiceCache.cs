/*
 * Defines a keyed object cache whose Insert overloads optionally take an absolute expiry time, a
 * sliding window or both, and whose Get reads by key.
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
