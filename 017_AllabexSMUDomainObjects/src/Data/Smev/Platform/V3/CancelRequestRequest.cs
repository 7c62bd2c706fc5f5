/*
 * Builds and reads a request to cancel an earlier message: a MessageReference with an Id attribute
 * and an optional caller signature. The parsing constructor reads both from a whole document.
 * GetXml places the reference, then the signature, under the CancelRequestRequest root created by
 * the base class for the current Version.
 */
using System;
using System.Xml;

using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class CancelRequestRequest : CancelRequestRequestBase
    {
        public Guid MessageReference;
        public string Id;
        public Signature CallerInformationSystemSignature;

        public CancelRequestRequest()
        { }

        public CancelRequestRequest(XmlDocument xmlDocument, string version)
        {
            Version = version;

            XmlElement messageReferenceElement = XmlUtils.GetElementByTagName(xmlDocument, "MessageReference",
                Namespaces.Smev3NameSpace(version));
            // When the reference element is missing, the fields stay at Guid.Empty and null;
            // otherwise its text must parse as a Guid.
            if (messageReferenceElement != null)
            {
                MessageReference = new Guid(messageReferenceElement.InnerText);
                Id = messageReferenceElement.GetAttribute("Id");
            }

            XmlElement signatureElement = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature",
                Namespaces.Smev3NameSpace(version));
            if (signatureElement != null)
                CallerInformationSystemSignature = new Signature(signatureElement, version);
        }

        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();

            // The reference is written unconditionally, so even a default instance emits a
            // MessageReference element with an Id attribute.
            XmlUtils.AddChildElement(result.DocumentElement, string.Empty, "MessageReference", Namespaces.Smev3NameSpace(Version), MessageReference.ToString()).SetAttribute("Id", Id);

            // The signature is added only when present and always after the reference.
            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.GetXml(result, result.DocumentElement);

            return result;
        }
    }

    [Serializable]
    public abstract class CancelRequestRequestBase
    {
        /// <summary>
        /// Version must be set before GetXml, as it fixes the namespace of the root and the
        /// reference.
        /// </summary>
        public string Version;

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<CancelRequestRequest xmlns=\"{0}\"></CancelRequestRequest>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }
    }
}
