using System;

namespace Allabex.DbClient.Caching
{
    /// <summary>
    /// Expiration mode of a cache and its timeout.
    /// </summary>
    public class ExpirationSettings
    {
        public ExpirationSettings(ExpirationMode expirationMode, TimeSpan expirationTimeout)
        {
            ExpirationMode = expirationMode;
            ExpirationTimeout = expirationTimeout;
        }

        public ExpirationMode ExpirationMode { get; }

        public TimeSpan ExpirationTimeout { get; }
    }
}
