/*
 * Asks for the interaction status of a message identified by MessageReference, optionally signed
 * by the caller. The reference is read and written in the namespace from Smev3BasicNameSpace,
 * while the root and signature use Smev3NameSpace. The constructor parses both from a whole
 * document and GetXml rebuilds them under the base root. SetSystemCertificate passes a certificate
 * to the signature when one exists.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class GetInteractionStatusRequest : GetInteractionStatusRequestBase
    {
        public Guid MessageReference;
        public string Id;
        public Signature CallerInformationSystemSignature;

        public GetInteractionStatusRequest()
        { }

        public GetInteractionStatusRequest(XmlDocument xmlDocument, string version)
        {
            Version = version;

            XmlElement messageReferenceElement = XmlUtils.GetElementByTagName(xmlDocument, "MessageReference",
                Namespaces.Smev3BasicNameSpace(version));
            // If the element is absent, MessageReference stays Guid.Empty and Id stays null;
            // otherwise the text is converted by the To<Guid> extension.
            if (messageReferenceElement != null)
            {
                MessageReference = messageReferenceElement.InnerText.To<Guid>();
                Id = messageReferenceElement.GetAttribute("Id");
            }

            XmlElement signatureElement = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature",
                Namespaces.Smev3NameSpace(version));
            if (signatureElement != null)
                CallerInformationSystemSignature = new Signature(signatureElement, version);
        }

        /// <summary>
        /// The signature is appended after the reference.
        /// </summary>
        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();

            // The reference is emitted only when IsNullOrDBNullOrEmpty is false, so an unset
            // reference leaves no MessageReference child, while a signature may still be added.
            if(!MessageReference.IsNullOrDBNullOrEmpty())
                XmlUtils.AddChildElement(result.DocumentElement, string.Empty, "MessageReference", Namespaces.Smev3BasicNameSpace(Version), MessageReference.ToString()).SetAttribute("Id", Id);

            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.GetXml(result, result.DocumentElement);

            return result;
        }

        /// <summary>
        /// Without a signature the certificate is dropped; assign CallerInformationSystemSignature
        /// first for it to take effect.
        /// </summary>
        public override void SetSystemCertificate(X509Certificate2 certificate)
        {
            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.Certificate = certificate;
        }
    }

    [Serializable]
    public abstract class GetInteractionStatusRequestBase
    {
        public string Version;
        /// <summary>
        /// Subclasses decide where the certificate goes; the shown implementation stores it on the
        /// caller signature.
        /// </summary>
        public abstract void SetSystemCertificate(X509Certificate2 certificate);

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<GetInteractionStatusRequest xmlns=\"{0}\"></GetInteractionStatusRequest>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }

    }
}
