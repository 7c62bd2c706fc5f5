// Stands in for the GOST algorithms of a crypto provider (GOST R 34.10 signatures, GOST R 34.11 hashes):
// registers their XML-DSig names with CryptoConfig, backed by ECDSA P-256 and SHA-256/SHA-512.
using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace GostCrypto
{
    public static class GostAlgorithms
    {
        public const string HASH_URN_94 = "http://www.w3.org/2001/04/xmldsig-more#gostr3411";
        public const string HASH_URN_2012_256 = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-256";
        public const string HASH_URN_2012_512 = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-512";
        public const string SIGN_URN_94 = "http://www.w3.org/2001/04/xmldsig-more#gostr341094-gostr3411";
        public const string SIGN_URN_2001 = "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411";
        public const string SIGN_URN_2012_256 = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256";
        public const string SIGN_URN_2012_512 = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-512";

        public const string SIGN_OID_2001 = "1.2.643.2.2.3";
        public const string SIGN_OID_2012_256 = "1.2.643.7.1.1.3.2";
        public const string SIGN_OID_2012_512 = "1.2.643.7.1.1.3.3";

        private static int s_registered;
        private static readonly object s_lock = new object();

        /// <summary>
        /// Makes the GOST names known to CryptoConfig (and so to SignedXml); once per process.
        /// </summary>
        public static void Register()
        {
            // the names are known to every caller once Register has returned
            lock (s_lock)
            {
                if (s_registered == 1)
                    return;

                CryptoConfig.AddAlgorithm(typeof(Gost3411Hash256), HASH_URN_94, HASH_URN_2012_256);
                CryptoConfig.AddAlgorithm(typeof(Gost3411Hash512), HASH_URN_2012_512);
                CryptoConfig.AddAlgorithm(typeof(GostSignatureDescription256), SIGN_URN_94, SIGN_URN_2001, SIGN_URN_2012_256);
                CryptoConfig.AddAlgorithm(typeof(GostSignatureDescription512), SIGN_URN_2012_512);
                s_registered = 1;
            }
        }

        /// <summary>
        /// The hash that goes with the signature algorithm of a certificate: 512 bits for GOST
        /// 2012-512, 256 bits otherwise.
        /// </summary>
        public static HashAlgorithm CreateHash(X509Certificate2 certificate)
        {
            return certificate.SignatureAlgorithm.Value == SIGN_OID_2012_512 ? new Gost3411Hash512() : new Gost3411Hash256();
        }

        /// <summary>
        /// Issues a self-signed certificate whose signature algorithm is the GOST one of the OID,
        /// with an ECDSA key (private key included), as a GOST certificate authority would.
        /// </summary>
        public static X509Certificate2 CreateCertificate(string subjectName, string signOid = SIGN_OID_2012_256)
        {
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest(subjectName, key, HashAlgorithmName.SHA256);
            var serial = RandomNumberGenerator.GetBytes(8);
            serial[0] &= 0x7F;
            var now = DateTimeOffset.UtcNow;
            using var certificate = request.Create(request.SubjectName, new GostSignatureGenerator(key, signOid), now.AddDays(-1), now.AddYears(1), serial);
            return certificate.CopyWithPrivateKey(key);
        }

        /// <summary>
        /// Signs certificates with the ECDSA key and names the GOST algorithm of the OID.
        /// </summary>
        private sealed class GostSignatureGenerator : X509SignatureGenerator
        {
            private readonly ECDsa m_key;
            private readonly string m_oid;
            private readonly X509SignatureGenerator m_inner;

            public GostSignatureGenerator(ECDsa key, string oid)
            {
                m_key = key;
                m_oid = oid;
                m_inner = CreateForECDsa(key);
            }

            public override byte[] GetSignatureAlgorithmIdentifier(HashAlgorithmName hashAlgorithm)
            {
                var writer = new AsnWriter(AsnEncodingRules.DER);
                writer.PushSequence();
                writer.WriteObjectIdentifier(m_oid);
                writer.PopSequence();
                return writer.Encode();
            }

            public override byte[] SignData(byte[] data, HashAlgorithmName hashAlgorithm) =>
                m_key.SignData(data, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);

            protected override PublicKey BuildPublicKey() => m_inner.PublicKey;
        }
    }
}
