/*
 * Adapts the ASP.NET Cache to the IServiceCache interface by forwarding each Insert overload and
 * Get to the wrapped Cache. It derives from MarshalByRefObject with an unlimited lease, so it can
 * be called from another application domain.
 */
using System;
using System.Web.Caching;

namespace Allabex.UpdateService.Caching
{
    public class ServiceWebCache: MarshalByRefObject, IServiceCache
    {
        /// <summary>
        /// A null cache is rejected here, so every later call can use Cache without checks.
        /// </summary>
        public ServiceWebCache(Cache cache)
        {
            if (cache == null)
                throw new ArgumentNullException("cache");

            Cache = cache;
        }

        public Cache Cache { get; private set; }

        public void Insert(string key, object value)
        {
            Cache.Insert(key, value);
        }

        public void Insert(string key, object value, DateTime absoluteExpiration)
        {
            // Cache.Insert takes both expiration kinds, so the unused one is passed as the
            // library's sentinel value, and no dependency is attached.
            Cache.Insert(key, value, null, absoluteExpiration, Cache.NoSlidingExpiration);
        }

        public void Insert(string key, object value, TimeSpan slidingExpiration)
        {
            Cache.Insert(key, value, null, Cache.NoAbsoluteExpiration, slidingExpiration);
        }

        public void Insert(string key, object value, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            Cache.Insert(key, value, null, absoluteExpiration, slidingExpiration);
        }

        public object Get(string key)
        {
            return Cache.Get(key);
        }

        public override object InitializeLifetimeService()
        {
            // Указывает на то, что срок жизни объекта безгранично продолжительный,
            // т.е время жизни объекта определяется временем существования
            // домена в котором был создан данный объект
            return null;
        }

    }
}
