/*
 * Extension methods that sign and verify the Body of a SOAP envelope using WS-Security headers.
 * Signing sets Body's wsu:Id to "body", makes sure a Header exists and clears any earlier
 * wsse:Security element. It then computes an XML signature with one reference to Body and adds a
 * new Security header that holds the sender certificate as a BinarySecurityToken plus the
 * signature, whose KeyInfo points back to that token. Verification walks every ds:Signature, finds
 * the certificate through the KeyInfo's wsse:Reference URI, checks the signature with its public
 * key and requires a reference to the current Body Id.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Allabex.Smev.Data;
using Allabex.Smev.Exceptions;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev.Utils
{
    public static class SoapHeaderUtils
    {   
        // Пространство имен по умолчанию для SOAP-envelope.
        private const string SOAP_NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";

        // Пространства имен, используемые для элементов <Security>, <Signature> и <KeyInfo>.

        public const string WSSecurityWsseNamespaceUrl = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        public const string WSSecurityWsuNamespaceUrl = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        public const string XmldsigNamespace = "http://www.w3.org/2000/09/xmldsig#";
        /// <summary>
        /// The Obsolete digest and signature URIs are the ones written into SignedInfo when
        /// signing; a verifier's SignedXml must support them to check the signature.
        /// </summary>
        public const string XmlDsigGost3411UrlObsolete = "http://www.w3.org/2001/04/xmldsig-more#gostr3411";
        public const string XmlDsigGost3411Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411";
        public const string XmlDsigGost3410UrlObsolete = "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411";
        public const string XmlDsigGost3410Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102001-gostr3411";
        public const string XmlDsigGost3411HMACUrl = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:hmac-gostr3411";
        //проставляе подписи в SOAP-Header
        public static void SignXmlSoapHeader(this XmlDocument xmlDocument, X509Certificate2 certificate, string smevNameSpace)
        {
            // A null certificate makes the call a no-op, leaving the document unsigned and
            // unchanged.
            if (certificate == null) return;

            XmlElement body = XmlUtils.GetElementByTagName(xmlDocument, "Body", SOAP_NAMESPACE);

            if (body == null)   
            {
                throw new Exception(string.Format("Отсуствует елемент \"{0}\" Soap сообщения.", "Body"));
            }

            // Body's Id is forced to "body" whether it was absent or held another value, so
            // GetXmlElementId below returns "#body" and that becomes the reference URI.
            var bodyWsuId = body.Attributes.GetNamedItem("Id", WSSecurityWsuNamespaceUrl) as XmlAttribute;
            
            if (bodyWsuId == null)   
            {
                bodyWsuId = xmlDocument.CreateAttribute("wsu", "Id", WSSecurityWsuNamespaceUrl);
                bodyWsuId.Value = "body";
                body.Attributes.Append(bodyWsuId);
            }
            else
            {
                bodyWsuId.Value = "body";
            }

            //заголовок SOAP-Header
            var header = XmlUtils.GetElementByTagName(xmlDocument, "Header", SOAP_NAMESPACE);
            
            // CreateWSSecurity needs a Header and throws without one, so an envelope lacking it
            // gets one here.
            if (header == null)
            {
                //заголовок envelope
                //обычно уже создана конструктором 
                var requestEnvelope = XmlUtils.GetElementByTagName(xmlDocument, "Envelope", SOAP_NAMESPACE);
             
                if (requestEnvelope == null)
                {
                    throw new RequestStructureException(new Exception(string.Format("Отсуствует елемент \"Envelope\" Soap сообщения.")));
                }
                XmlUtils.AddChildElement(requestEnvelope, "Header", SOAP_NAMESPACE);
            }

            //очищаем все данные по подписям -элемент <WSSecurity>
            ClearWSSecurity(xmlDocument);
            //Получаем id элемента Body как сслыка uri="#ссылка"
            string bodyId = GetXmlElementId(xmlDocument, "Body", SOAP_NAMESPACE);
            // Only Body is referenced, so the header changes made afterwards by CreateWSSecurity
            // do not alter the signed content.
            var digitalSignatureXml = GetDigitalSignatureXml(xmlDocument, certificate, new[] { bodyId });
            CreateWSSecurity(xmlDocument, certificate, digitalSignatureXml, "http://smev.gosuslugi.ru/actors/smev");
        }

        //удаляет элемент <Security> из документа
        private static void ClearWSSecurity(XmlDocument xmlDocument)
        {
            XmlUtils.DeleteNodeByTagName(xmlDocument, "Security", WSSecurityWsseNamespaceUrl);
        }

        //Получает подпись 
        private static XmlElement GetDigitalSignatureXml(XmlDocument xmlDocument, X509Certificate2 certificate, params string[] references)
        {
            // The certificate must have an associated private key; the GOST signature method set
            // below determines what kind of key will work.
            var signedXml = new SmevSignedXml(xmlDocument) { SigningKey = certificate.PrivateKey, }; 

            foreach (var reference in references)
            {
                // Each reference gets the digest method and an exclusive canonicalization
                // transform, so namespace declarations inherited from the envelope do not affect
                // the digest.
                var r = new Reference();
                r.Uri = reference; 
                r.DigestMethod = XmlDsigGost3411UrlObsolete;
                var t = new XmlDsigExcC14NTransform();
                r.AddTransform(t);
                signedXml.AddReference(r);
            }

            // SignedInfo itself is also canonicalized with exclusive C14N before its signature
            // value is computed.
            signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/2001/10/xml-exc-c14n#";
            signedXml.SignedInfo.SignatureMethod = XmlDsigGost3410UrlObsolete;
            signedXml.ComputeSignature();

            var signature = signedXml.GetXml();
            // A fresh GUID keeps the Id of each signature element unique within the document.
            signature.SetAttribute("Id", string.Format("Signature-{0}", Guid.NewGuid().ToString()));
            return signature;
        }

        private static void TimeStampRequest()
        { 
        }
        
        /// <summary>
        /// Returns the element's wsu:Id prefixed with '#', ready for a reference URI. If the
        /// element has no such attribute, one is added with value "id-" plus the GUID's 32 hex
        /// digits, and the same value with '#' is returned. It throws when the element is missing.
        /// </summary>
        private static string GetXmlElementId(this XmlDocument xmlDocument, string name, string namespaceUri)
        {
            var element = XmlUtils.GetElementByTagName(xmlDocument, name, namespaceUri);
            if (element == null)
            {
                throw new Exception(string.Format("Отсуствует елемент \"{0}\" Soap сообщения.", name));
            }

            var wsuId = element.Attributes.GetNamedItem("Id", WSSecurityWsuNamespaceUrl) as XmlAttribute;
            //указываем id элемента элемента XML-документа
            string val; 
            if (wsuId == null)
            {
                val = string.Format("#id-{0}", Guid.NewGuid().ToString().Replace("-", ""));
                wsuId = xmlDocument.CreateAttribute("wsu", "Id", WSSecurityWsuNamespaceUrl);
                // Substring(1) drops the '#', so the attribute holds id-... while the caller
                // receives #id-....
                wsuId.Value = val.Substring(1);
                element.Attributes.Append(wsuId);
            }
            else
            {
                val = "#" + wsuId.Value;
            }
            return val;
        }
        //создает в заголовке SOAP опции подписи 
        private static void CreateWSSecurity(this XmlDocument xmlDocument, X509Certificate2 certificate, XmlElement digitalSignature, string actor)
        {
            //заголовок SOAP-Header
            var header = XmlUtils.GetElementByTagName(xmlDocument, "Header", SOAP_NAMESPACE);
            if (header == null)
            {
                throw new RequestStructureException(new Exception("Отсуствует заголовок Soap сообщения."));
            }

            //элемент <Security>
            var security = XmlUtils.AddChildElement(header, "wsse", "Security", WSSecurityWsseNamespaceUrl);
            // The actor attribute in the SOAP envelope namespace holds the value passed by
            // SignXmlSoapHeader.
            security.SetAttribute("actor", SOAP_NAMESPACE, actor);

            //элемент <BinarySecurityToken> запись сертификата 
            var binarySecurityToken = XmlUtils.AddChildElement(security, "wsse", "BinarySecurityToken", WSSecurityWsseNamespaceUrl, Convert.ToBase64String(certificate.RawData));
            // The wsu:Id "SenderCertificate" is the target of the "#SenderCertificate" reference
            // written into KeyInfo below; VerifyXmlSoapHeader follows that reference to load the
            // certificate.
            XmlUtils.SetAttribute(binarySecurityToken, "wsu", "Id", WSSecurityWsuNamespaceUrl, "SenderCertificate");
            binarySecurityToken.SetAttribute("EncodingType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary");
            binarySecurityToken.SetAttribute("ValueType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3");

            //ds:KeyInfo/wsse:SecurityTokenReference/wsse:Reference
            XmlElement keyInfo = XmlUtils.GetElementByTagName(digitalSignature, "KeyInfo");
            // KeyInfo lies outside SignedInfo, so rewriting it after ComputeSignature leaves the
            // signature valid; any existing children are replaced by the token reference.
            if (keyInfo != null)
            {
                //удаляем все предыдущие узлы если они имеются 
                foreach (XmlElement element in keyInfo.ChildNodes.Cast<XmlElement>())
                {
                    keyInfo.RemoveChild(element);
                }
            }
            else
            {
                keyInfo = XmlUtils.AddChildElement(digitalSignature, "ds", "KeyInfo", XmldsigNamespace);
            }

            // Builds ds:KeyInfo/wsse:SecurityTokenReference/wsse:Reference, the path
            // VerifyXmlSoapHeader reads.
            var securityTokenReference = XmlUtils.AddChildElement(XmlUtils.AddChildElement(keyInfo, "wsse", "SecurityTokenReference", WSSecurityWsseNamespaceUrl), "wsse", "Reference", WSSecurityWsseNamespaceUrl);
            securityTokenReference.SetAttribute("URI", "#SenderCertificate");
            securityTokenReference.SetAttribute("ValueType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3");
            
            //добавляем запись подписи в опции SOAP-Header
            security.AppendChild(digitalSignature);
        }

       //проверяет заголовок SOAP-Header на правильность подписи 
        public static void VerifyXmlSoapHeader(this XmlDocument xmlDocument)
        {
            //ds:Signature
            XmlNodeList xmlSignatureNodeList = xmlDocument.GetElementsByTagName("Signature", XmldsigNamespace);
            // A document with no ds:Signature fails verification instead of passing.
            if (xmlSignatureNodeList.Count == 0)
            {
                throw new CheckDigitalSignatureException();
            }

            // Every signature is checked independently, and the first failure throws.
            for (int i = 0; i < xmlSignatureNodeList.Count; i++)
            {
                var signedXml = new SmevSignedXml(xmlDocument);
                signedXml.LoadXml((XmlElement)xmlSignatureNodeList[i]);

                // The KeyInfo comes from the loaded signature, and only the first wsse:Reference
                // found is used.
                var references = signedXml.KeyInfo.GetXml().GetElementsByTagName("Reference", WSSecurityWsseNamespaceUrl);
                if (references.Count == 0)
                {
                    throw new CheckDigitalSignatureException(new XmlException("Не удалось найти ссылку на сертификат"));
                }

                string uriToElementWithCertificate = ((XmlElement)references[0]).GetAttribute("URI");
                // Only same-document references are accepted: the URI must be non-empty and start
                // with '#', as in "#SenderCertificate".
                if (string.IsNullOrEmpty(uriToElementWithCertificate) || uriToElementWithCertificate[0] != '#')
                {
                    throw new CheckDigitalSignatureException(new XmlException("Не удалось найти ссылку на сертификат"));
                }

                // The '#' is stripped, and the element whose Id matches the remainder is looked up
                // in the document.
                var certificateXmlElement = signedXml.GetIdElement(xmlDocument, uriToElementWithCertificate.Substring(1));
                if (certificateXmlElement == null)
                {
                    throw new CheckDigitalSignatureException(new XmlException("Не удалось найти сертификат"));
                }

                X509Certificate2 certificateCryptoPro;
                try
                {
                    // The token text must be a base64 certificate; a decoding or parsing failure
                    // becomes a DigitalSignatureException with no inner detail.
                    certificateCryptoPro = new X509Certificate2(Convert.FromBase64String(certificateXmlElement.InnerText));
                }
                catch (Exception)
                {
                    throw new DigitalSignatureException();
                }

                //подпись должна покрывать элемент Body сообщения
                string bodyId = XmlUtils.GetElementByTagName(xmlDocument, "Body", SOAP_NAMESPACE)?.GetAttribute("Id", WSSecurityWsuNamespaceUrl);
                // Three conditions must hold: the signature verifies with the token's public key,
                // Body has a wsu:Id, and some reference URI equals "#" plus that Id. With Body
                // wsu:Id="body", a Reference URI="#body" is required, so a valid signature over
                // some other element is rejected.
                if (!signedXml.CheckSignature(certificateCryptoPro.PublicKey.Key) || string.IsNullOrEmpty(bodyId)
                    || !signedXml.SignedInfo.References.Cast<Reference>().Any(reference => reference.Uri == "#" + bodyId))
                {
                    throw new DigitalSignatureException();
                }
            }
        }
    }
}
