using Allabex.Core.Configuration;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>The shared cache of the application, as the settings set it up.</summary>
    public static class CacheHelper
    {
        /// <summary>Whether a shared cache is set up (<see cref="SystemSettings.CacheStorageType"/> is not None).</summary>
        public static bool CachingEnabled
        {
            get { return SystemSettings.Instance.CacheStorageType != CacheStorageType.None; }
        }
    }
}
