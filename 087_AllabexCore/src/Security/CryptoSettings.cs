namespace Allabex.Core.Security
{
    /// <summary>
    /// Which crypto provider to use, and the subject of the certificate chosen through it.
    /// </summary>
    public class CryptoSettings
    {
        /// <summary>
        /// Crypto providers the application can work with.
        /// </summary>
        public enum Providers
        {
            /// <summary>
            /// The system's certificate store.
            /// </summary>
            Default,

            /// <summary>
            /// The GOST provider (its certificates live in the same user store).
            /// </summary>
            CryptoPro
        }

        public CryptoSettings() : this(Providers.Default)
        {
        }

        public CryptoSettings(Providers provider)
        {
            Provider = provider;
        }

        public CryptoSettings(Providers provider, string subjectName) : this(provider)
        {
            SubjectName = subjectName;
        }

        public Providers Provider { get; private set; }

        /// <summary>
        /// Subject name of the certificate last chosen through the service.
        /// </summary>
        public string SubjectName { get; set; }
    }
}
