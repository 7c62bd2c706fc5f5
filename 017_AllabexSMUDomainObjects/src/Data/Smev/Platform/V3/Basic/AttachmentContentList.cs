using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>	Список содержимого вложений. </summary>
    [Serializable]
    public class AttachmentContentList : AttachmentContentListBase
    {
        /// <summary>	(Необязательный) Содержимое вложений. </summary>
        public List<AttachmentContent> AttachmentContents;

        /// <summary>	Initializes a new instance of the <see cref="AttachmentContentList" /> class. </summary>
        public AttachmentContentList() { }

        /// <summary>	Initializes a new instance of the <see cref="AttachmentContentList" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public AttachmentContentList(XmlDocument xmlDocument, string version)
        {
            // Version sets the basic namespace used for the search.
            Version = version;
            // Every AttachmentContent element in the whole document is collected, wherever it is
            // nested, in document order.
            var xmlNodeList = xmlDocument.GetElementsByTagName("AttachmentContent", Namespaces.Smev3BasicNameSpace(version));
            // The list is always created here, even when empty, so GetXml can iterate it after
            // parsing.
            AttachmentContents = new List<AttachmentContent>();
            // The cast assumes that each match is an element, which holds because the search is by
            // tag name.
            foreach (XmlElement xmlElement in xmlNodeList)
                AttachmentContents.Add(new AttachmentContent(xmlElement, version));
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // AttachmentContents must not be null here. A list made with the parameterless
            // constructor needs it assigned before this call.
            var xmlDocument = base.GetXml();

            // Each item is built as its own document, and its root is appended in list order.
            foreach (var xml in AttachmentContents.Select(attachmentContent => attachmentContent.GetXml()))
                SMU.Utils.Utils.XmlUtils.AddChildElement(xmlDocument.DocumentElement, xml.DocumentElement);

            return xmlDocument;
        }
    }

    /// <summary>	Список содержимого вложений base. </summary>
    [Serializable]
    public abstract class AttachmentContentListBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // This is the empty outer element filled by the derived GetXml.
            xmlDocument.LoadXml(string.Format(@"<AttachmentContentList xmlns=""{0}""></AttachmentContentList>",
                Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
