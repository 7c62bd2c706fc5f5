/*
 * Holds process-wide settings for the CryptoAPI classes and registers those classes with
 * CryptoConfig. The static constructor sets the default provider type and store location, then
 * runs both registrations. The names and OIDs therefore become resolvable on first access to any
 * member, and Initialize, whose body is empty, serves to trigger that. WinCryptoApiHelper reads
 * ProviderType and StoreLocation, and WinCryptoAsymmetricAlgorithm overwrites them when it loads a
 * certificate with a private key.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using Allabex.WinCrypto.XML;
namespace Allabex.WinCrypto.XML
{
    public static class WinCryptoConfig
    {
        /// <summary>
        /// WinCryptoApiHelper.ProviderHandle reads this to select and cache a provider context.
        /// </summary>
        public static int ProviderType
        {
            get; 
            set;
        }
        /// <summary>
        /// Defaults are assigned before registration. After that any caller can change them, and a
        /// change reaches only provider contexts that are not yet cached.
        /// </summary>
        static WinCryptoConfig()
        {
            ProviderType = 75;
            StoreLocation = StoreLocation.CurrentUser;
            InitCryptoTypes();
            InitCryptoOids();
        }
        public static StoreLocation StoreLocation
        {
            get;
            set;
        }
        public static void Initialize()
        {
        }

        #region -- CryptoConfig --

        public const string DefaultSignOid = "1.2.643.2.2.19"; // GostR3410EL
        public const string DefaultSignName = "Gost3410"; 

        public const string DefaultHashOid = "1.2.643.2.2.9";  // Gost3411
        public const string DefaultHashName = "Gost3411";

        public const string Xades132Namespace = "http://uri.etsi.org/01903/v1.3.2#";

        /// <summary>
        /// Maps the XML signature and digest URIs to these classes, so SignedXml creates them when
        /// it resolves those URIs through CryptoConfig. The formatter and deformatter get only
        /// their type-derived names, which is enough because WinCryptoSignatureDescription names
        /// them by assembly-qualified name.
        /// </summary>
        private static void InitCryptoTypes()
        {
            AddCryptoType<WinCryptoSignatureDescription>(
                "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411",
                "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102001-gostr3411");
            AddCryptoType<WinCryptoAsymmetricAlgorithm>(DefaultSignName);
            AddCryptoType<WinCryptoHashAlgorithm>(
                DefaultHashName,
                "http://www.w3.org/2001/04/xmldsig-more#gostr3411",
                "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411");
            AddCryptoType<WinCryptoSignatureFormatter>();
            AddCryptoType<WinCryptoSignatureDeformatter>();
        }

        /// <summary>
        /// Besides the given aliases, registers the type's Name, FullName and, when present,
        /// AssemblyQualifiedName. For WinCryptoHashAlgorithm that makes six names: "Gost3411", the
        /// two URIs, "WinCryptoHashAlgorithm", "Allabex.WinCrypto.XML.WinCryptoHashAlgorithm" and
        /// the assembly-qualified form.
        /// </summary>
        [SecuritySafeCritical]
        private static void AddCryptoType<T>(params string[] names)
        {
            var sourceType = typeof(T);
            if (names != null)
                foreach (var name in names)
                {
                    CryptoConfig.AddAlgorithm(sourceType, name);
                }

            CryptoConfig.AddAlgorithm(sourceType, sourceType.Name);
            CryptoConfig.AddAlgorithm(sourceType, sourceType.FullName);
            if (sourceType.AssemblyQualifiedName != null)
                CryptoConfig.AddAlgorithm(sourceType, sourceType.AssemblyQualifiedName);
        }

        /// <summary>
        /// Links each algorithm name, alias and class name to its OID, so CryptoConfig.MapNameToOID
        /// returns the default sign or hash OID for any of them.
        /// </summary>
        private static void InitCryptoOids()
        {
            AddCryptoOid<WinCryptoAsymmetricAlgorithm>(DefaultSignOid, DefaultSignName);
            AddCryptoOid<WinCryptoHashAlgorithm>(DefaultHashOid,
                DefaultHashName,
                "http://www.w3.org/2001/04/xmldsig-more#gostr3411",
                "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411");
        }

        [SecuritySafeCritical]
        private static void AddCryptoOid<T>(string oid, params string[] names)
        {
            var sourceType = typeof(T);
            if (names != null)
                foreach (var name in names)
                {
                    CryptoConfig.AddOID(oid, name);
                }

            CryptoConfig.AddOID(oid, sourceType.Name);
            CryptoConfig.AddOID(oid, sourceType.FullName);
            if (sourceType.AssemblyQualifiedName != null)
                CryptoConfig.AddOID(oid, sourceType.AssemblyQualifiedName);
        }

        #endregion
    }
}
