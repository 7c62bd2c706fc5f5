// Stands in for the XML-DSig, PKCS#7 and hash functions of the GOST crypto back ends (the crypto module
// and the WinCrypto library): SignedXml and SignedCms over the stand-in GOST algorithms.
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace GostCrypto
{
    public static class GostXmlDsig
    {
        public const string SMEV_TRANSFORM = "urn://smev-gov-ru/xmldsig/transform";

        /// <summary>
        /// One result of a signature check.
        /// </summary>
        public class CheckInfo
        {
            public bool? IsMathValid { get; set; }
            public string MathMessage { get; set; }
            public bool? IsChainValid { get; set; }
            public string ChainMessage { get; set; }
            public X509Certificate2 Certificate { get; set; }
        }

        /// <summary>
        /// A ds:Signature over the element with the given Id inside the element's document:
        /// exclusive C14N, then the SMEV transform (registered under its URI) when asked.
        /// </summary>
        public static XmlElement ComputeSignature(XmlElement element, X509Certificate2 certificate, bool useSmevTransform, string reference)
        {
            GostAlgorithms.Register();
            if (element.OwnerDocument != null)
                element.OwnerDocument.PreserveWhitespace = true;

            var signedXml = new SignedXml(element) { SigningKey = certificate.GetECDsaPrivateKey() ?? throw new CryptographicException("У сертификата нет закрытого ключа.") };
            var (signUrn, hashUrn) = GetUrns(certificate);
            var xmlReference = new Reference("#" + reference) { DigestMethod = hashUrn };
            xmlReference.AddTransform(new XmlDsigExcC14NTransform());
            if (useSmevTransform)
                xmlReference.AddTransform((Transform)CryptoConfig.CreateFromName(SMEV_TRANSFORM) ?? throw new CryptographicException("Преобразование СМЭВ не зарегистрировано."));
            signedXml.AddReference(xmlReference);
            signedXml.SafeCanonicalizationMethods.Add(SMEV_TRANSFORM);

            var keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.KeyInfo = keyInfo;
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = signUrn;
            signedXml.ComputeSignature();
            return signedXml.GetXml();
        }

        /// <summary>
        /// Checks every ds:Signature of the document (or the one with the given Id); the chain of
        /// each signer's certificate is built only when asked.
        /// </summary>
        public static List<CheckInfo> CheckSignatures(XmlDocument document, bool checkCertificates, string signatureId = null, X509Certificate2Collection extraStore = null)
        {
            GostAlgorithms.Register();
            var result = new List<CheckInfo>();
            foreach (XmlElement signatureElement in document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl))
            {
                if (signatureId != null && signatureElement.GetAttribute("Id") != signatureId)
                    continue;

                var info = new CheckInfo();
                try
                {
                    var signedXml = new SignedXml(document);
                    signedXml.SafeCanonicalizationMethods.Add(SMEV_TRANSFORM);
                    signedXml.LoadXml(signatureElement);
                    info.Certificate = signedXml.Signature.KeyInfo.OfType<KeyInfoX509Data>()
                        .SelectMany(data => data.Certificates.Cast<X509Certificate2>()).FirstOrDefault();
                    info.IsMathValid = info.Certificate != null ? signedXml.CheckSignature(info.Certificate, true) : signedXml.CheckSignature();
                    if (info.IsMathValid != true)
                        info.MathMessage = "Подпись не верна.";
                }
                catch (CryptographicException ex)
                {
                    info.IsMathValid = false;
                    info.MathMessage = ex.Message;
                }

                if (checkCertificates && info.Certificate != null)
                {
                    using var chain = new X509Chain();
                    if (extraStore != null)
                        chain.ChainPolicy.ExtraStore.AddRange(extraStore);
                    info.IsChainValid = chain.Build(info.Certificate);
                    if (info.IsChainValid != true)
                        info.ChainMessage = string.Join(" ", chain.ChainStatus.Select(status => status.StatusInformation.Trim()));
                }

                result.Add(info);
            }

            return result;
        }

        /// <summary>
        /// Detached PKCS#7 signature of the data.
        /// </summary>
        public static byte[] SignPKCS7Detached(byte[] data, X509Certificate2 certificate)
        {
            var signedCms = new SignedCms(new ContentInfo(data), true);
            signedCms.ComputeSignature(new CmsSigner(certificate) { IncludeOption = X509IncludeOption.EndCertOnly });
            return signedCms.Encode();
        }

        /// <summary>
        /// Base64 of the hash that goes with the certificate's algorithm.
        /// </summary>
        public static string ComputeHashB64(byte[] data, X509Certificate2 certificate)
        {
            using var hash = GostAlgorithms.CreateHash(certificate);
            return Convert.ToBase64String(hash.ComputeHash(data));
        }

        private static (string SignUrn, string HashUrn) GetUrns(X509Certificate2 certificate)
        {
            switch (certificate.SignatureAlgorithm.Value)
            {
                case GostAlgorithms.SIGN_OID_2012_512:
                    return (GostAlgorithms.SIGN_URN_2012_512, GostAlgorithms.HASH_URN_2012_512);
                case GostAlgorithms.SIGN_OID_2012_256:
                    return (GostAlgorithms.SIGN_URN_2012_256, GostAlgorithms.HASH_URN_2012_256);
                default:
                    return (GostAlgorithms.SIGN_URN_2001, GostAlgorithms.HASH_URN_94);
            }
        }
    }
}
