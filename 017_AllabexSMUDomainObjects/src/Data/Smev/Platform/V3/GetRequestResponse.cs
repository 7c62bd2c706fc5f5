/*
 * Represents the answer to a request poll: either an empty queue or a RequestMessage holding a
 * request, attachments, a cancellation and the platform signature. The constructor sets QueueEmpty
 * from the presence of RequestMessage and parses each part from the whole document. GetXml
 * reverses this: it creates a RequestMessage wrapper only when the queue is not empty and places
 * every part inside it, not on the root.
 */
using System;
using System.Xml;

using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class GetRequestResponse : GetRequestResponseBase
    {
        /// <summary>
        /// QueueEmpty defaults to false on a new instance, so GetXml on it writes a RequestMessage
        /// wrapper even when no parts are set.
        /// </summary>
        public bool QueueEmpty;
        public RequestBase Request;
        public AttachmentContentListBase AttachmentContentList;
        public CancelBase Cancel;
        public Signature SMEVSignature;

        public GetRequestResponse()
        { }

        public GetRequestResponse(XmlDocument xmlDocument, string version)
        {
            // Version is kept so that GetXml on a parsed instance uses the same namespace.
            Version = version;
            // A missing RequestMessage element means an empty queue; parsing stops here, so the
            // other fields stay null even if such elements appear elsewhere in the document.
            if (XmlUtils.GetElementByTagName(xmlDocument, "RequestMessage", Namespaces.Smev3NameSpace(version)) == null)
            {
                QueueEmpty = true;
                return;
            }

            QueueEmpty = false;

            if (XmlUtils.GetElementByTagName(xmlDocument, "Request", Namespaces.Smev3NameSpace(version)) != null)
                Request = new Request(xmlDocument, version);

            // Attachments are looked up in the namespace from Smev3BasicNameSpace, while the other
            // parts use Smev3NameSpace.
            if (XmlUtils.GetElementByTagName(xmlDocument, "AttachmentContentList", Namespaces.Smev3BasicNameSpace(version)) != null)
                AttachmentContentList = new AttachmentContentList(xmlDocument, version);

            if (XmlUtils.GetElementByTagName(xmlDocument, "Cancel", Namespaces.Smev3NameSpace(version)) != null)
                Cancel = new Cancel(xmlDocument, version);

            XmlElement signatureElement = XmlUtils.GetElementByTagName(xmlDocument, "SMEVSignature", Namespaces.Smev3NameSpace(version));
            if (signatureElement != null)
                SMEVSignature = new Signature(signatureElement, version);
        }

        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();
            // When QueueEmpty is true, or the root is missing, the result is the bare
            // GetRequestResponse root.
            if (result.DocumentElement != null && !QueueEmpty)
            {
                // Parts go in the order request, attachments, cancel, signature, all under this
                // wrapper, so a parsed response writes back with the same nesting.
                XmlElement requestMessageElement = XmlUtils.AddChildElement(result.DocumentElement, string.Empty, "RequestMessage", Namespaces.Smev3NameSpace(Version));
                if (Request != null)
                {
                    XmlElement requestElement = Request.GetXml().DocumentElement;
                    if (requestElement != null)
                        XmlUtils.AddChildElement(requestMessageElement, requestElement);
                }

                if (AttachmentContentList != null)
                {
                    XmlElement attachmentContentListElement = AttachmentContentList.GetXml().DocumentElement;
                    if (attachmentContentListElement != null)
                        XmlUtils.AddChildElement(requestMessageElement, attachmentContentListElement);
                }

                if (Cancel != null)
                {
                    XmlElement cancelElement = Cancel.GetXml().DocumentElement;
                    if (cancelElement != null)
                        XmlUtils.AddChildElement(requestMessageElement, cancelElement);
                }

                // The signature is written inside RequestMessage after the other parts, not
                // directly under the root.
                if (SMEVSignature != null)
                    SMEVSignature.GetXml(result, requestMessageElement);
            }
            return result;
        }
    }

    [Serializable]
    public abstract class GetRequestResponseBase
    {
        public string Version;

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<GetRequestResponse xmlns=\"{0}\"></GetRequestResponse>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }
    }
}
