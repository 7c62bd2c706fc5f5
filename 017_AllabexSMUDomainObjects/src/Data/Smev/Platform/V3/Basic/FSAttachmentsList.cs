using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>	Список вложений на FS. </summary>
    [Serializable]
    public class FSAttachmentsList : FSAttachmentsListBase
    {
        /// <summary>	Список вложений в ФС. </summary>
        public List<FSAttachment> FSAttachments;

        /// <summary>	Initializes a new instance of the <see cref="FSAttachmentsList" /> class. </summary>
        public FSAttachmentsList() { }

        /// <summary>	Initializes a new instance of the <see cref="FSAttachmentsList" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public FSAttachmentsList(XmlDocument xmlDocument, string version)
        {
            // Version sets the basic namespace used for the search.
            Version = version;
            // Every FSAttachment element in the document is collected, in document order.
            var xmlNodeList = xmlDocument.GetElementsByTagName("FSAttachment", Namespaces.Smev3BasicNameSpace(version));
            // The list is always created here, even when no attachments match.
            FSAttachments = new List<FSAttachment>();
            foreach (XmlElement xmlElement in xmlNodeList)
                FSAttachments.Add(new FSAttachment(xmlElement, version));
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // FSAttachments must be assigned before this call when the parameterless constructor
            // was used.
            var xmlDocument = base.GetXml();

            // Attachments are appended in list order.
            foreach (var xml in FSAttachments.Select(fsAttachment => fsAttachment.GetXml()))
                SMU.Utils.Utils.XmlUtils.AddChildElement(xmlDocument.DocumentElement, xml.DocumentElement);

            return xmlDocument;
        }
    }

    /// <summary>	Список вложений на FS base. </summary>
    [Serializable]
    public abstract class FSAttachmentsListBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // The root tag is FSAttachmentsList, which differs from the item tag FSAttachment.
            xmlDocument.LoadXml(string.Format(@"<FSAttachmentsList xmlns=""{0}""></FSAttachmentsList>",
                Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
