using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.Smev;
using Allabex.SMU.Smev.Exceptions;
using Xunit;

namespace Allabex.SMU.Tests
{
    // SMEV 3 XML-DSig of the old SMU client: a detached signature over the referenced element,
    // checked again and refused once the element changes. No GOST provider here: the test binds the
    // GOST URIs to SHA-256 and RSA for its own certificate.
    public class SmevSignTests
    {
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

        [Fact]
        public void SignatureOverReferencedElementChecksAndFailsAfterChange()
        {
            CryptoConfig.AddAlgorithm(typeof(SHA256Managed), SmevSign.XmlDsigGost3411Url);
            CryptoConfig.AddAlgorithm(typeof(RsaSha256Description), SmevSign.XmlDsigGost3410Url);
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                // Mono has no CertificateRequest: the self-signed certificate comes from Mono.Security.
                var builder = new Mono.Security.X509.X509CertificateBuilder(3)
                {
                    SerialNumber = new byte[] { 1, 2, 3 },
                    IssuerName = "CN=smu-test",
                    SubjectName = "CN=smu-test",
                    NotBefore = System.DateTime.UtcNow.AddDays(-1),
                    NotAfter = System.DateTime.UtcNow.AddDays(1),
                    SubjectPublicKey = rsa,
                    Hash = "SHA256"
                };
                var pfx = new Mono.Security.X509.PKCS12 { Password = "p" };
                pfx.AddCertificate(new Mono.Security.X509.X509Certificate(builder.Sign(rsa)));
                pfx.AddPkcs8ShroudedKeyBag(rsa);
                var certificate = new X509Certificate2(pfx.GetBytes(), "p", X509KeyStorageFlags.Exportable);
                var document = new XmlDocument();
                document.LoadXml("<root><data Id=\"d\"><v>1</v></data></root>");

                var signature = SmevSign.ComputeSmev3Signature(document, certificate, false, "d");
                document.DocumentElement.AppendChild(document.ImportNode(signature, true));

                SmevSign.CheckSignatures(document, false);
                document.GetElementsByTagName("v")[0].InnerText = "2";
                Assert.Throws<SignatureCheckException>(() => SmevSign.CheckSignatures(document, false));
            }
        }
    }
}
