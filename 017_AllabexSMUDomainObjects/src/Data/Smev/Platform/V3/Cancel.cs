/*
 * Describes a cancellation: a reference to a message with an Id attribute, the cancellation's own
 * MessageID, optional metadata and an optional sender signature. The parsing constructor reads
 * each part from the whole document in the namespace for the given version. GetXml writes the
 * parts back under the Cancel root from the base class in the order reference, MessageID,
 * metadata, signature.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class Cancel : CancelBase
    {
        public Guid MessageReference;
        public string Id;
        public Guid MessageID;
        public MessageMetadataBase MessageMetadata;
        public Signature SenderInformationSystemSignature;

        public Cancel()
        { }

        public Cancel(XmlDocument xmlDocument, string version)
        {
            Version = version;
            var messageReferenceElement = XmlUtils.GetElementByTagName(xmlDocument, "MessageReference", Namespaces.Smev3NameSpace(version));
            // Without a MessageReference element, MessageReference stays Guid.Empty and Id stays
            // null.
            if (messageReferenceElement != null)
            {
                MessageReference = new Guid(messageReferenceElement.InnerText);
                Id = messageReferenceElement.GetAttribute("Id");
            }

            // MessageID is required: its text goes straight to the Guid constructor, which throws
            // unless it is Guid text.
            MessageID = new Guid(XmlUtils.GetElementValue<string>(xmlDocument, "MessageID", Namespaces.Smev3NameSpace(Version)));

            if (XmlUtils.GetElementByTagName(xmlDocument, "MessageMetadata", Namespaces.Smev3NameSpace(version)) != null)
                MessageMetadata = new MessageMetadata(xmlDocument, version);

            var signatureElement = XmlUtils.GetElementByTagName(xmlDocument, "SenderInformationSystemSignature", Namespaces.Smev3NameSpace(version));
            if (signatureElement != null)
                SenderInformationSystemSignature = new Signature(signatureElement, version);
        }

        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();
            if (result.DocumentElement != null)
            {
                // MessageReference is written on every call, even when it was never set, and
                // carries the Id attribute.
                XmlUtils.AddChildElement(result.DocumentElement, string.Empty, "MessageReference", Namespaces.Smev3NameSpace(Version), MessageReference.ToString()).SetAttribute("Id", Id);
                if (!MessageID.IsNullOrDBNullOrEmpty())
                    XmlUtils.AddChildElement(result.DocumentElement, string.Empty, "MessageID", Namespaces.Smev3NameSpace(Version), MessageID.ToString());

                // Metadata is rendered into its own document and attached by its root element; the
                // signature comes last, so it follows all other content.
                if (MessageMetadata != null)
                {
                    XmlElement messageMetadataElement = MessageMetadata.GetXml().DocumentElement;
                    if (messageMetadataElement != null)
                        XmlUtils.AddChildElement(result.DocumentElement, messageMetadataElement);
                }
                if (SenderInformationSystemSignature != null)
                    SenderInformationSystemSignature.GetXml(result, result.DocumentElement);
            }

            return result;
        }
    }

    [Serializable]
    public abstract class CancelBase
    {
        /// <summary>
        /// Version chooses the namespace for the root and for every child written by the subclass.
        /// </summary>
        public string Version;

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<Cancel xmlns=\"{0}\"></Cancel>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }
    }
}
