namespace Allabex.Core.Data
{
    /// <summary>
    /// How the data a model or loader reads is cached.
    /// </summary>
    public enum CACHE_MODE
    {
        /// <summary>No cache: each request reaches the adapter.</summary>
        NONE,

        /// <summary>Cached per data source.</summary>
        DataSource,

        /// <summary>Read from the cache and written to it.</summary>
        ReadAndWrite,

        /// <summary>The cache is not used for this request.</summary>
        DontUse
    }
}
