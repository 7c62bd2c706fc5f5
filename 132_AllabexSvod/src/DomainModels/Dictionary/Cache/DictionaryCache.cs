namespace Allabex.Svod.DomainModels.Dictionary.Cache
{
    /// <summary>
    /// The client's cache of the dictionaries' rows. The loaders of this build read the rows anew on each load and keep
    /// none here, so clearing it forgets nothing.
    /// </summary>
    public static class DictionaryCache
    {
        /// <summary>Forgets the rows kept.</summary>
        public static void ClearCache()
        {
        }
    }
}
