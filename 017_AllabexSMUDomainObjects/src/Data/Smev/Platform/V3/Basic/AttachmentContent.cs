using System;
using System.Xml;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>	Содержание вложения. </summary>
    [Serializable]
    public class AttachmentContent : AttachmentContentBase
    {
        /// <summary>	Id. </summary>
        public string Id;

        /// <summary>	Содержание. </summary>
        // ReSharper disable once InconsistentNaming
        public string Content;

        /// <summary>	Initializes a new instance of the <see cref="AttachmentContent" /> class. </summary>
        public AttachmentContent() { }

        /// <summary>	Initializes a new instance of the <see cref="AttachmentContent" /> class. </summary>
        /// <param name="xmlElement">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public AttachmentContent(XmlElement xmlElement, string version)
        {
            // Both values are child elements in the basic namespace.
            Version = version;
            Id = XmlUtils.GetElementValue<string>(xmlElement, "Id", Namespaces.Smev3BasicNameSpace(Version));
            Content = XmlUtils.GetElementValue<string>(xmlElement, "Content", Namespaces.Smev3BasicNameSpace(Version));
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The root is an empty AttachmentContent element in the basic namespace.
            var xmlDocument = base.GetXml();

            // Null values are left out, so a round trip keeps only the elements that were present.
            if (Id != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Id", Namespaces.Smev3BasicNameSpace(Version), Id);
            if (Content != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Content", Namespaces.Smev3BasicNameSpace(Version), Content);

            return xmlDocument;
        }
    }

    /// <summary>	Содержание вложения base. </summary>
    [Serializable]
    public abstract class AttachmentContentBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // This is the empty outer element filled by the derived GetXml.
            xmlDocument.LoadXml(string.Format(@"<AttachmentContent xmlns=""{0}""></AttachmentContent>",
                Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
