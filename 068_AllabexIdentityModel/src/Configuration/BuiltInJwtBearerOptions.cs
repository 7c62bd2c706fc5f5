/*
 * Settings for a built-in JWT bearer scheme, covering the signing algorithm, PEM key file paths, a
 * security key and the token lifetime; the getters supply fallbacks.
 */
namespace Allabex.IdentityModel.Configuration
{
    public class BuiltInJwtBearerOptions
    {
        public const string NAME = "BuiltInJwtBearer";

        private string m_securityAlgorithm;
        public string SecurityAlgorithm 
        { 
            // An unset or empty algorithm reads back as HS256.
            get { return !string.IsNullOrEmpty(m_securityAlgorithm) ? m_securityAlgorithm : "HS256"; }
            set { m_securityAlgorithm = value; }
        }

        /// <summary>
        /// The full path and name of the certificate, including a private key
        /// </summary>
        public string PrivateKeyPemFile { get; set; }
        public string PublicKeyPemFile { get; set; }

        public string SecurityKey { get; set; }

        private int m_tokenLifetimeMinutes;
        public int TokenLifetimeMinutes
        {
            // Any value below 4, including the default 0, reads back as 4: a set value of 1 gives
            // 4, while 30 gives 30.
            get { return Math.Max(m_tokenLifetimeMinutes, 4); }
            set { m_tokenLifetimeMinutes = value; }
        }
    }
}
