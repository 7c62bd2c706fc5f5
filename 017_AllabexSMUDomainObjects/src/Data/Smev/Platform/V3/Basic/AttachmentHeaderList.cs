using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>	Список заголовков вложений. </summary>
    [Serializable]
    public class AttachmentHeaderList : AttachmentHeaderListBase
    {
        /// <summary>	(Необязательный) Список вложений. </summary>
        public List<AttachmentHeader> AttachmentHeaders;

        /// <summary>	Initializes a new instance of the <see cref="AttachmentHeaderList" /> class. </summary>
        public AttachmentHeaderList() { }

        /// <summary>	Initializes a new instance of the <see cref="AttachmentHeaderList" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public AttachmentHeaderList(XmlDocument xmlDocument, string version)
        {
            // Version sets the basic namespace used for the search.
            Version = version;
            // Every AttachmentHeader element in the document is collected, in document order.
            var xmlNodeList = xmlDocument.GetElementsByTagName("AttachmentHeader", Namespaces.Smev3BasicNameSpace(version));
            // The list is always created here, even when no headers match.
            AttachmentHeaders = new List<AttachmentHeader>();
            foreach (XmlElement xmlElement in xmlNodeList)
                AttachmentHeaders.Add(new AttachmentHeader(xmlElement, version));
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // AttachmentHeaders must be assigned before this call when the parameterless
            // constructor was used.
            var xmlDocument = base.GetXml();

            // Headers are appended in list order, one root per header.
            foreach (var xml in AttachmentHeaders.Select(attachmentHeader => attachmentHeader.GetXml()))
                Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlDocument.DocumentElement, xml.DocumentElement);

            return xmlDocument;
        }
    }

    /// <summary>	Список заголовков вложений base. </summary>
    [Serializable]
    public abstract class AttachmentHeaderListBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // This is the empty outer element filled by the derived GetXml.
            xmlDocument.LoadXml(string.Format(@"<AttachmentHeaderList xmlns=""{0}""></AttachmentHeaderList>",
                Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
