// Stands in for the outside GOST signature library Allabex.CryptoModule.Lib: instead of GOST
// certificates it holds one ECDSA P-256 key per process; signatures are that key's signatures
// over SHA-256 of the data, and hashes for any OID are SHA-256. Results come back as string
// dictionaries, as the library's callers expect.
using System.Security.Cryptography;
using System.Text;

namespace Allabex.CryptoModule.Lib
{
    /// <summary>
    /// Logging callback of the module; isError separates errors from other messages.
    /// </summary>
    public delegate void ModuleLogger(bool isError, string message, object[] parameters);

    public sealed class SignatureModule : IDisposable
    {
        private static readonly ECDsa Key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        private const string KeyName = "CN=CryptoModule stand-in key";

        private readonly bool m_verbose;
        private readonly ModuleLogger m_logger;

        /// <param name="mod">Module variant; the stand-in has one.</param>
        /// <param name="proxyAddress">Web proxy of the module; the stand-in goes nowhere.</param>
        public SignatureModule(string mod, string proxyAddress, bool verbose, ModuleLogger logger)
        {
            Mod = mod;
            ProxyAddress = proxyAddress;
            m_verbose = verbose;
            m_logger = logger;
        }

        public string Mod { get; }

        public string ProxyAddress { get; }

        /// <summary>
        /// Signs the data with the held key; base64 of the signature (what a signer would send).
        /// </summary>
        public static string Sign(byte[] data)
        {
            return Convert.ToBase64String(Key.SignData(data, HashAlgorithmName.SHA256));
        }

        /// <summary>
        /// Hex SHA-256 of the stream, whatever the OID.
        /// </summary>
        public string GetHash(Stream data, string hashAlgOid)
        {
            Trace("GetHash {0}", hashAlgOid);
            return Convert.ToHexStringLower(SHA256.HashData(data));
        }

        /// <summary>
        /// Checks a base64 signature of the data against the held key.
        /// </summary>
        public IDictionary<string, string> Check(byte[] data, string signatureBase64)
        {
            Trace("Check {0} bytes", data.Length);
            try
            {
                var valid = Key.VerifyData(data, Convert.FromBase64String(signatureBase64 ?? ""), HashAlgorithmName.SHA256);
                return new Dictionary<string, string> { { "IsValid", valid.ToString() }, { "Subject", KeyName } };
            }
            catch (FormatException ex)
            {
                m_logger?.Invoke(true, "Check: {0}", new object[] { ex.Message });
                return new Dictionary<string, string> { { "IsValid", false.ToString() }, { "Message", ex.Message } };
            }
        }

        /// <summary>
        /// The signer of a signature made by this module is its own key.
        /// </summary>
        public IDictionary<string, string> GetCertInfo(string signatureBase64)
        {
            if (string.IsNullOrEmpty(signatureBase64))
            {
                return new Dictionary<string, string> { { "Message", "Нет подписи." } };
            }
            return new Dictionary<string, string> { { "Subject", KeyName } };
        }

        /// <summary>
        /// A detached signature package: the signature with the signer's name.
        /// </summary>
        public IDictionary<string, string> Assemble(string signatureBase64, string cert)
        {
            var package = Encoding.UTF8.GetBytes((cert ?? KeyName) + "\n" + signatureBase64);
            return new Dictionary<string, string> { { "signature", Convert.ToBase64String(package) } };
        }

        public IDictionary<string, string> GetFeatureList()
        {
            return new Dictionary<string, string> { { "SignatureWOCert", "" } };
        }

        public void Dispose()
        {
        }

        private void Trace(string message, params object[] parameters)
        {
            if (m_verbose)
            {
                m_logger?.Invoke(false, message, parameters);
            }
        }
    }
}
