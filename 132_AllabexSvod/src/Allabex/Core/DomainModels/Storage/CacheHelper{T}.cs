using Allabex.Core.Configuration;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>The shared cache of the application for the values of <typeparamref name="T"/>.</summary>
    public static class CacheHelper<T>
    {
        /// <summary>
        /// Empties the shared cache (<paramref name="full"/>: all of it). The loaders of this build keep nothing in a cache held
        /// in memory, so there it forgets nothing; the exchange with a cache held by a server or service is shown in no part,
        /// so emptying one refuses.
        /// </summary>
        public static void ClearCache(bool full)
        {
            var type = SystemSettings.Instance.CacheStorageType;
            if (type == CacheStorageType.None || type == CacheStorageType.InMemory)
                return;
            throw new System.NotSupportedException("The exchange with the cache kept by " + type + " is shown in no part.");
        }
    }
}
