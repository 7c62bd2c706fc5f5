/*
 * Signs a SOAP message in place, once for each given certificate. SignXmlSoapHeader first prepares
 * the document: it gives Body the wsu:Id "body", makes sure a Header exists and removes earlier
 * wsse:Security elements. Only then, for each signer, does it call GetDigitalSignatureXml and
 * CreateWSSecurity. GetDigitalSignatureXml signs the body through WsuSignedXml, which finds
 * "#body" by its wsu:Id, and CreateWSSecurity adds the certificate token and that signature to the
 * header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Utils
{
    /// <summary>
    /// SMEV 2 SOAP header signing (WS-Security): the SOAP body gets a wsu:Id and is signed with GOST
    /// XML-DSig (exclusive C14N); each certificate of the list adds a wsse:Security element for its
    /// actor with the certificate as BinarySecurityToken and the signature referring to it. Security
    /// elements already in the header are removed first.
    /// </summary>
    public static class SoapHeaderUtils
    {
        private const string SOAP_NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string WSSecurityWsseNamespaceUrl = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string WSSecurityWsuNamespaceUrl = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        /// <summary>
        /// These are the GOST digest and signature algorithm identifiers, used in the reference and
        /// in SignedInfo.
        /// </summary>
        private const string XmlDsigGost3411UrlObsolete = "http://www.w3.org/2001/04/xmldsig-more#gostr3411";
        private const string XmlDsigGost3410UrlObsolete = "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411";

        public static void SignXmlSoapHeader(XmlDocument xmlDocument, List<SmevCertificate> certificates)
        {
            // A null list, null entries and entries without a Certificate are skipped. If none
            // remain, the document is left exactly as it was, old Security elements included.
            var signers = (certificates ?? new List<SmevCertificate>()).Where(c => c?.Certificate != null).ToList();
            if (signers.Count == 0) return;

            var body = xmlDocument.GetElementByTagName("Body", SOAP_NAMESPACE);
            if (body == null)
                throw new Exception("Отсуствует елемент \"Body\" Soap сообщения.");
            // An existing wsu:Id is reused, but its value is always overwritten with "body", so
            // the "#body" reference below resolves to this element.
            var bodyWsuId = body.Attributes.GetNamedItem("Id", WSSecurityWsuNamespaceUrl) as XmlAttribute;
            if (bodyWsuId == null)
            {
                bodyWsuId = xmlDocument.CreateAttribute("wsu", "Id", WSSecurityWsuNamespaceUrl);
                body.Attributes.Append(bodyWsuId);
            }
            bodyWsuId.Value = "body";

            var header = xmlDocument.GetElementByTagName("Header", SOAP_NAMESPACE);
            // A missing Header is created with the Envelope's prefix and inserted before Body.
            if (header == null)
            {
                var envelope = xmlDocument.GetElementByTagName("Envelope", SOAP_NAMESPACE);
                if (envelope == null)
                    throw new Exception("Отсуствует елемент \"Envelope\" Soap сообщения.");
                header = xmlDocument.CreateElement(envelope.Prefix, "Header", SOAP_NAMESPACE);
                envelope.InsertBefore(header, body);
            }

            // Earlier Security elements are removed before new ones are added, so signing the same
            // document again does not pile them up.
            xmlDocument.DeleteNodeByTagName("Security", WSSecurityWsseNamespaceUrl);

            // The header changes between rounds but the body does not, so every signer signs the
            // same canonical body.
            foreach (var signer in signers)
            {
                var signature = GetDigitalSignatureXml(xmlDocument, signer.Certificate, "#body");
                CreateWSSecurity(header, signer.Certificate, signature, signer.Autor);
            }
        }

        /// <summary>
        /// The Signature element this returns is not yet part of xmlDocument; CreateWSSecurity
        /// imports it.
        /// </summary>
        private static XmlElement GetDigitalSignatureXml(XmlDocument xmlDocument, X509Certificate2 certificate, string reference)
        {
            // The certificate must carry its private key, because that is the only key the
            // signature is made with.
            var signedXml = new WsuSignedXml(xmlDocument) { SigningKey = certificate.PrivateKey };
            var r = new System.Security.Cryptography.Xml.Reference { Uri = reference, DigestMethod = XmlDsigGost3411UrlObsolete };
            // The exclusive C14N transform on the reference matches the canonicalization method
            // set on SignedInfo below.
            r.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(r);
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            // This sets the signature algorithm explicitly instead of leaving it to SignedXml.
            signedXml.SignedInfo.SignatureMethod = XmlDsigGost3410UrlObsolete;
            signedXml.ComputeSignature();
            return signedXml.GetXml();
        }

        /// <summary>
        /// Appends to header a wsse:Security element for actor, holding the certificate as a base64
        /// BinarySecurityToken and the signature, whose KeyInfo points back at that token.
        /// </summary>
        private static void CreateWSSecurity(XmlElement header, X509Certificate2 certificate, XmlElement digitalSignature, string actor)
        {
            var document = header.OwnerDocument;
            var security = header.AddChildElement("wsse", "Security", WSSecurityWsseNamespaceUrl);
            security.SetAttribute("actor", SOAP_NAMESPACE, actor);

            var token = security.AddChildElement("wsse", "BinarySecurityToken", WSSecurityWsseNamespaceUrl, Convert.ToBase64String(certificate.RawData));
            // This fixed id must match the "#SenderCertificate" URI in the KeyInfo reference
            // below.
            token.SetAttribute("wsu", "Id", WSSecurityWsuNamespaceUrl, "SenderCertificate");
            token.SetAttribute("EncodingType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary");
            token.SetAttribute("ValueType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3");

            // The signature belongs to another document, so it is imported first; appending it
            // directly would throw.
            var signature = (XmlElement)document.ImportNode(digitalSignature, true);
            // KeyInfo is added after signing; it lies outside SignedInfo, so the signature still
            // verifies.
            var keyInfo = signature.AddChildElement("ds", "KeyInfo", SignedXml.XmlDsigNamespaceUrl);
            var reference = keyInfo.AddChildElement("wsse", "SecurityTokenReference", WSSecurityWsseNamespaceUrl)
                .AddChildElement("wsse", "Reference", WSSecurityWsseNamespaceUrl);
            reference.SetAttribute("URI", "#SenderCertificate");
            reference.SetAttribute("ValueType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3");
            // Inside Security the token comes first and the Signature follows it.
            security.AppendChild(signature);
        }

        /// <summary>
        /// Finds the signed elements by their wsu:Id as well.
        /// </summary>
        private class WsuSignedXml : SignedXml
        {
            public WsuSignedXml(XmlDocument document) : base(document)
            {
            }

            /// <summary>
            /// SignedXml calls this with "body" to resolve the "#body" reference. The base lookup
            /// only checks Id, id and ID attributes without a namespace, so it would miss wsu:Id.
            /// </summary>
            public override XmlElement GetIdElement(XmlDocument document, string idValue)
            {
                var manager = new XmlNamespaceManager(document.NameTable);
                manager.AddNamespace("wsu", WSSecurityWsuNamespaceUrl);
                // More than one element with the Id finds none, so the signature can't be checked on another one.
                var nodes = document.SelectNodes("//*[@wsu:Id='" + idValue + "']", manager);
                // Exactly one wsu:Id match is returned. With no match, the base lookup by plain Id
                // attributes is tried.
                return nodes.Count > 1 ? null : nodes.Count == 1 ? nodes[0] as XmlElement : base.GetIdElement(document, idValue);
            }
        }
    }
}
