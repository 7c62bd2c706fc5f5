namespace Allabex.Core.Configuration
{
    /// <summary>
    /// The crypto service the platform signs and checks with.
    /// </summary>
    public enum CryptoServiceType
    {
        /// <summary>The system's own crypto (no separate crypto service).</summary>
        None,
        /// <summary>The CryptoPro provider.</summary>
        CryptoPro
    }
}
