using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMU.Tests
{
    /// <summary>
    /// A self-signed RSA certificate with its private key, for signing tests. No GOST provider
    /// here: the GOST 2001 XML-DSig URIs are bound to SHA-256 and RSA. Mono has no
    /// CertificateRequest, so Mono.Security builds the certificate and a PKCS#12 for the key.
    /// </summary>
    public static class TestCertificate
    {
        public const string Gost3411Url = "http://www.w3.org/2001/04/xmldsig-more#gostr3411";
        public const string Gost3410Url = "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411";

        public class RsaSha256Description : SignatureDescription
        {
            public RsaSha256Description()
            {
                KeyAlgorithm = typeof(RSA).FullName;
                DigestAlgorithm = typeof(SHA256Managed).FullName;
                FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
                DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
            }

            public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
            {
                var formatter = new RSAPKCS1SignatureFormatter(key);
                formatter.SetHashAlgorithm("SHA256");
                return formatter;
            }

            public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
            {
                var deformatter = new RSAPKCS1SignatureDeformatter(key);
                deformatter.SetHashAlgorithm("SHA256");
                return deformatter;
            }
        }

        public static X509Certificate2 Create()
        {
            CryptoConfig.AddAlgorithm(typeof(SHA256Managed), Gost3411Url);
            CryptoConfig.AddAlgorithm(typeof(RsaSha256Description), Gost3410Url);
            // Mono now and then reads a key back from the PKCS#12 without its CRT parts ("Incomplete private
            // key - missing CRT" at the first signature), or without the key: such a certificate is made again.
            for (var attempt = 1; ; attempt++)
            {
                var certificate = CreateOnce();
                try
                {
                    ((RSA)certificate.PrivateKey).SignHash(new byte[32], HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    return certificate;
                }
                catch (Exception e) when ((e is CryptographicException || e is NullReferenceException) && attempt < 5)
                {
                }
            }
        }

        private static X509Certificate2 CreateOnce()
        {
            // The key stays undisposed: on Mono the certificate read from the PKCS#12 shares it.
            var rsa = new RSACryptoServiceProvider(2048);
            var builder = new Mono.Security.X509.X509CertificateBuilder(3)
            {
                // a serial of its own, so that no other test's certificate in a store answers to it
                SerialNumber = new byte[] { 1 }.Concat(Guid.NewGuid().ToByteArray().Take(6)).Concat(new byte[] { 1 }).ToArray(),
                IssuerName = "CN=smu-test",
                SubjectName = "CN=smu-test",
                NotBefore = DateTime.UtcNow.AddDays(-1),
                NotAfter = DateTime.UtcNow.AddDays(1),
                SubjectPublicKey = rsa,
                Hash = "SHA256"
            };
            var pfx = new Mono.Security.X509.PKCS12 { Password = "p" };
            pfx.AddCertificate(new Mono.Security.X509.X509Certificate(builder.Sign(rsa)));
            pfx.AddPkcs8ShroudedKeyBag(rsa);
            return new X509Certificate2(pfx.GetBytes(), "p", X509KeyStorageFlags.Exportable);
        }
    }
}
