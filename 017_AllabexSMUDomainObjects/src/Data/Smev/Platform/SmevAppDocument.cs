/*
 * Reads and writes the AppDocument element of a SMEV message for a given SmevVersion, using that
 * version's namespace for every lookup. The XML constructor finds AppDocument, reads RequestCode,
 * and decodes BinaryData from Base64 when present. It also builds a Reference when a Reference
 * element exists. GetXml does the reverse: it appends these children to the document produced by
 * the base class. The parameterless constructor lets the public fields be filled directly.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    [Serializable()]
    public class SmevAppDocument : SmevAppDocumentBase
    {
        public string RequestCode;
        public byte[] BinaryData;
        public Reference Reference;
        public string DigestValue;

        public SmevAppDocument()
        { }
        /// <summary>
        /// SmevVersion is stored even when no AppDocument element is found; in that case every
        /// field keeps its default.
        /// </summary>
        public SmevAppDocument(XmlDocument xmlDocument, string smevVersion)
        {
            SmevVersion = smevVersion;
            XmlElement AppDocument = XmlUtils.GetElementByTagName(xmlDocument, "AppDocument", Namespaces.SmevNameSpace(smevVersion));
            if (AppDocument != null)
            {
                RequestCode = XmlUtils.GetElementByTagName(AppDocument, "RequestCode", Namespaces.SmevNameSpace(smevVersion)).InnerText;
                
                XmlElement BinaryDataNode = XmlUtils.GetElementByTagName(AppDocument, "BinaryData", Namespaces.SmevNameSpace(smevVersion));
                if (BinaryDataNode != null)
                {
                    BinaryData = Convert.FromBase64String(BinaryDataNode.InnerText);
                }

                // The Reference is built from the whole xmlDocument, not from the AppDocument
                // element found above.
                if (XmlUtils.GetElementByTagName(AppDocument, "Reference", Namespaces.SmevNameSpace(smevVersion)) != null)
                {
                    Reference = new Reference(xmlDocument, smevVersion);
                }

            }
        }

        public override XmlDocument GetXml()
        {
            var xmlDom = base.GetXml();
            // RequestCode is always appended, while BinaryData and Reference are added only when
            // they are set.
            XmlUtils.AddChildElement(xmlDom.DocumentElement, "", "RequestCode", Namespaces.SmevNameSpace(SmevVersion), RequestCode);
            if (BinaryData != null)
            {
                XmlUtils.AddChildElement(xmlDom.DocumentElement, "", "BinaryData", Namespaces.SmevNameSpace(SmevVersion), Convert.ToBase64String(BinaryData));
            }
            if (Reference != null)
            {
                XmlElement reference = Reference.GetXml(SmevVersion).DocumentElement;
                // The reference element is appended only when its XmlDocument has a root element.
                if (reference != null)
                {
                    XmlUtils.AddChildElement(xmlDom.DocumentElement, reference);
                }
            }

            return xmlDom;
        }
    }
}
