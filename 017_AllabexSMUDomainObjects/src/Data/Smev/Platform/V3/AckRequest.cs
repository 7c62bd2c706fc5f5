/*
 * Models an acknowledgement request made of a target message and an optional caller signature. An
 * instance is either parsed from an XML document or filled in code, and GetXml serialises it back.
 * The abstract base creates the empty AckRequest root in the namespace chosen by Version. The
 * subclass then appends the target message and, after it, the signature into that root, so Version
 * must be set before GetXml is called.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class AckRequest : AckRequestBase
    {
        public AckTargetMessageBase AckTargetMessage;
        public Signature CallerInformationSystemSignature;

        /// <summary>
        /// A new instance starts with an empty AckTargetMessage, so GetXml works without further
        /// setup; the signature stays null until it is assigned or parsed.
        /// </summary>
        public AckRequest()
        {
            AckTargetMessage = new AckTargetMessage();
        }

        /// <summary>
        /// The target message and the signature are read back; without an AckTargetMessage element
        /// the field stays null, so GetXml on such an instance throws until the field is assigned.
        /// </summary>
        public AckRequest(XmlDocument xmlDocument, string version)
        {
            Version = version;

            XmlElement ackTargetMessageElement = XmlUtils.GetElementByTagName(xmlDocument, "AckTargetMessage",
                Namespaces.Smev3NameSpace(version));
            // The accepted attribute goes through XmlConvert.ToBoolean, which accepts only true,
            // false, 1 or 0, so an absent attribute (read as an empty string) or any other text
            // throws.
            if (ackTargetMessageElement != null)
                AckTargetMessage = new AckTargetMessage(ackTargetMessageElement.InnerText)
                {
                    Version = version,
                    Id = ackTargetMessageElement.GetAttribute("Id"),
                    Accepted = XmlConvert.ToBoolean(ackTargetMessageElement.GetAttribute("accepted"))
                };

            XmlElement signatureElement = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature",
                Namespaces.Smev3NameSpace(version));
            if (signatureElement != null)
                CallerInformationSystemSignature = new Signature(signatureElement, version);
        }

        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();
            // The target message is rendered into its own document and its root is attached under
            // AckRequest; the signature is written after it, so it follows the message in the
            // output.
            XmlElement ackTargetMessageElement = AckTargetMessage.GetXml().DocumentElement;
            if (ackTargetMessageElement != null)
                XmlUtils.AddChildElement(result.DocumentElement, ackTargetMessageElement);

            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.GetXml(result, result.DocumentElement);

            return result;
        }

        /// <summary>
        /// Only a signature that already exists receives the certificate; with no
        /// CallerInformationSystemSignature the call does nothing.
        /// </summary>
        public override void SetSystemCertificate(X509Certificate2 certificate)
        {
            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.Certificate = certificate;
        }
    }

    [Serializable]
    public abstract class AckRequestBase
    {
        /// <summary>
        /// Version selects the namespace from Namespaces.Smev3NameSpace for the root and for every
        /// lookup while parsing.
        /// </summary>
        public string Version;
        public abstract void SetSystemCertificate(X509Certificate2 certificate);

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<AckRequest xmlns=\"{0}\"></AckRequest>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }
    }
}
