namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// Cached entries in the memory of the process (a host built on the web core, which keeps its caches there):
    /// the web core's memory cache storage, served under this host's interface.
    /// </summary>
    public class MemoryCacheStorage : Allabex.Core.WebNext.Models.Cache.MemoryCacheStorage, ICacheStorage
    {
    }
}
