/*
 * Polls for an incoming request, optionally narrowed by a MessageTypeSelector and signed by the
 * caller. The constructor parses the selector and signature from a whole document. GetXml writes
 * the selector and then the signature under the GetRequestRequest root for the current Version.
 * SetSystemCertificate hands a certificate to the signature if one exists.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class GetRequestRequest : GetRequestRequestBase
    {
        public MessageTypeSelectorBase MessageTypeSelector;
        public Signature CallerInformationSystemSignature;

        public GetRequestRequest()
        { }

        public GetRequestRequest(XmlDocument xmlDocument, string version)
        {
            Version = version;

            // This lookup only decides whether a selector exists; MessageTypeSelector then parses
            // it from the whole document.
            if (XmlUtils.GetElementByTagName(xmlDocument, "MessageTypeSelector", Namespaces.Smev3NameSpace(version)) != null)
                MessageTypeSelector = new MessageTypeSelector(xmlDocument, version);

            XmlElement signatureElement = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature", Namespaces.Smev3NameSpace(version));
            if (signatureElement != null)
                CallerInformationSystemSignature = new Signature(signatureElement, version);
        }

        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();

            if (MessageTypeSelector != null)
            {
                // The selector is rendered as its own document and its root attached; the
                // signature is written after it, so it ends the request.
                XmlElement messageTypeSelectorElement = MessageTypeSelector.GetXml().DocumentElement;
                if (messageTypeSelectorElement != null)
                    XmlUtils.AddChildElement(result.DocumentElement, messageTypeSelectorElement);
            }

            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.GetXml(result, result.DocumentElement);

            return result;
        }

        /// <summary>
        /// Without a signature the certificate is ignored.
        /// </summary>
        public override void SetSystemCertificate(X509Certificate2 certificate)
        {
            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.Certificate = certificate;
        }
    }

    [Serializable]
    public abstract class GetRequestRequestBase
    {
        public string Version;
        /// <summary>
        /// Subclasses route the certificate to their own signature.
        /// </summary>
        public abstract void SetSystemCertificate(X509Certificate2 certificate);

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<GetRequestRequest xmlns=\"{0}\"></GetRequestRequest>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }
    }
}
