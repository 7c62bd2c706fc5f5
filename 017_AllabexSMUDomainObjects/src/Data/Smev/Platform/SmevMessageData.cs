/*
 * Message data part of a SMEV envelope, holding optional application data and an application
 * document, read from an XML document and written back out. The parsing constructor finds the
 * element named by the method and namespace and builds each part only if that element has the
 * matching child; GetXml appends the parts' root elements to the base element, AppData first.
 */
using System;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.Utils.Utils;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    [Serializable]
    public class SmevMessageData : SmevMessageDataBase
    {
        public SmevAppDataBase AppData;
        public SmevAppDocumentBase AppDocument;

        public SmevMessageData() : base() { }

        public SmevMessageData(XmlDocument xmlDocument, string methodName, string namespaceUri, string smevVersion)
        {
            SmevVersion = smevVersion;
            XmlElement el = XmlUtils.GetElementByTagName(xmlDocument, methodName, namespaceUri);
            // When the method element is missing, both parts stay null and GetXml emits only the
            // base output.
            if (el != null)
            {
                // The check looks inside the method element, but SmevAppData and SmevAppDocument
                // each receive the whole document and the version, not that element.
                if (XmlUtils.GetElementByTagName(el, "AppData", Namespaces.SmevNameSpace(smevVersion)) != null)
                    AppData = new SmevAppData(xmlDocument, smevVersion);
                if (XmlUtils.GetElementByTagName(el, "AppDocument", Namespaces.SmevNameSpace(smevVersion)) != null)
                    AppDocument = new SmevAppDocument(xmlDocument, smevVersion);
            }
        }

        public override XmlDocument GetXml()
        {
            XmlDocument xml = base.GetXml();

            if (AppData != null)
            {
                XmlElement el = AppData.GetXml().DocumentElement;
                if (el != null)
                    XmlUtils.AddChildElement(xml.DocumentElement, el);
            }

            if (AppDocument != null)
            {
                XmlElement el1 = AppDocument.GetXml().DocumentElement;
                if (el1 != null)
                    XmlUtils.AddChildElement(xml.DocumentElement, el1);
            }

            return xml;
        }
    }
}
