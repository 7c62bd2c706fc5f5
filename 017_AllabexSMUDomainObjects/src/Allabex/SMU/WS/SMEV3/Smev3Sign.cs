using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception;
using Allabex.SMU.DomainObjects.Utils;

namespace Allabex.SMU.WS.SMEV3
{
    /// <summary>
    /// Signing of SMEV 3 messages.
    /// </summary>
    public static class Smev3Sign
    {
        /// <summary>
        /// XML-DSig signature by the SMEV 3 rules over the elements with the given Ids.
        /// </summary>
        public static XmlElement ComputeSmev3Signature(XmlDocument xmlDocument, X509Certificate2 certificate, bool useSmevTransform, params string[] references)
        {
            return XmlSignUtils.ComputeSmev3Signature(xmlDocument, certificate, useSmevTransform, references);
        }

        /// <summary>
        /// Checks every signature of the message; with <paramref name="checkCertificates"/> also the
        /// certificates the signatures carry. A failed check throws.
        /// </summary>
        public static void CheckSignatures(string xml, bool checkCertificates)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(xml);
            if (!XmlSignUtils.CheckXmlSignature(document))
            {
                throw new CheckDigitalSignatureException("Подпись сообщения не прошла проверку.");
            }

            if (checkCertificates)
            {
                var certificates = document.GetElementsByTagName("X509Certificate", SignedXml.XmlDsigNamespaceUrl)
                    .Cast<XmlElement>()
                    .Select(element => new X509Certificate2(System.Convert.FromBase64String(element.InnerText)));
                if (certificates.Any(certificate => !certificate.Verify()))
                {
                    throw new CheckDigitalSignatureException("Сертификат подписи не прошёл проверку.");
                }
            }
        }
    }
}
