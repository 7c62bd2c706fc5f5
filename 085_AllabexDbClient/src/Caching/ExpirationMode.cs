namespace Allabex.DbClient.Caching
{
    /// <summary>
    /// How cached entries expire.
    /// </summary>
    public enum ExpirationMode
    {
        /// <summary>
        /// Entries older than the timeout are purged by the cleaner.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Entries are kept in memory and purged by the cleaner like Default.
        /// </summary>
        InMemory,

        /// <summary>
        /// An entry lives for the timeout from the time it was written.
        /// </summary>
        Absolute,

        /// <summary>
        /// Every read of an entry starts its timeout again.
        /// </summary>
        Sliding,

        /// <summary>
        /// The timeout is counted from the time the cache was built.
        /// </summary>
        AbsoluteTimeout,

        /// <summary>
        /// The expiry time is read from the database.
        /// </summary>
        DateTimeFromDb,

        /// <summary>
        /// The expiry time is given by the user.
        /// </summary>
        DateTimeFromUser
    }
}
