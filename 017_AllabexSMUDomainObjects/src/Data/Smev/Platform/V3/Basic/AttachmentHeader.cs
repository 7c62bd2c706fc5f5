using System;
using System.Xml;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>	Header вложения. </summary>
    [Serializable]
    public class AttachmentHeader : AttachmentHeaderBase
    {
        /// <summary>	Id контента. </summary>
        public string ContentID;

        /// <summary>	Mime тип контента. </summary>
        public string MimeType;

        /// <summary>	(Необязательный) Подпись. </summary>
        public string SignaturePKCS7;

        /// <summary>	Initializes a new instance of the <see cref="AttachmentHeader" /> class. </summary>
        public AttachmentHeader() { }

        /// <summary>	Initializes a new instance of the <see cref="AttachmentHeader" /> class. </summary>
        /// <param name="xmlElement">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public AttachmentHeader(XmlElement xmlElement, string version)
        {
            // Version sets the basic namespace for all three children.
            Version = version;
            // The XML element is the lowercase "contentId", while the field is ContentID; both
            // reading and writing use the lowercase name.
            ContentID = XmlUtils.GetElementValue<string>(xmlElement, "contentId", Namespaces.Smev3BasicNameSpace(Version));
            MimeType = XmlUtils.GetElementValue<string>(xmlElement, "MimeType", Namespaces.Smev3BasicNameSpace(Version));
            // The signature value is optional and stays null when the element is absent.
            SignaturePKCS7 = XmlUtils.GetElementValue<string>(xmlElement, "SignaturePKCS7", Namespaces.Smev3BasicNameSpace(Version));
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The root is an empty AttachmentHeader element in the basic namespace.
            var xmlDocument = base.GetXml();

            // Each value is written only when it is not null, in this order: contentId, MimeType,
            // SignaturePKCS7.
            if (ContentID != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "contentId", Namespaces.Smev3BasicNameSpace(Version), ContentID);
            if (MimeType != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "MimeType", Namespaces.Smev3BasicNameSpace(Version), MimeType);
            if (SignaturePKCS7 != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "SignaturePKCS7", Namespaces.Smev3BasicNameSpace(Version), SignaturePKCS7);

            return xmlDocument;
        }
    }

    /// <summary>	Header вложения base. </summary>
    [Serializable]
    public abstract class AttachmentHeaderBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // This is the empty outer element filled by the derived GetXml.
            xmlDocument.LoadXml(string.Format(@"<AttachmentHeader xmlns=""{0}""></AttachmentHeader>",
                Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
