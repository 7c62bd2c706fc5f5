using System;
using System.Xml;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>	FS вложение. </summary>
    [Serializable]
    public class FSAttachment : FSAttachmentBase
    {
        /// <summary>	Id контента. </summary>
        public string UUID;

        /// <summary>	Логин. </summary>
        public string UserName;

        /// <summary>	Пароль. </summary>
        public string Password;

        /// <summary>	Имя файла. </summary>
        public string FileName;

        /// <summary>	Initializes a new instance of the <see cref="FSAttachment" /> class. </summary>
        public FSAttachment() { }

        /// <summary>	Initializes a new instance of the <see cref="FSAttachment" /> class. </summary>
        /// <param name="xmlElement">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public FSAttachment(XmlElement xmlElement, string version)
        {
            // Version sets the basic namespace for all four children.
            Version = version;
            // The XML element is the lowercase "uuid", while the field is UUID; both directions
            // use the lowercase name.
            UUID = XmlUtils.GetElementValue<string>(xmlElement, "uuid", Namespaces.Smev3BasicNameSpace(Version));
            UserName = XmlUtils.GetElementValue<string>(xmlElement, "UserName", Namespaces.Smev3BasicNameSpace(Version));
            // The value is read and written as plain element text.
            Password = XmlUtils.GetElementValue<string>(xmlElement, "Password", Namespaces.Smev3BasicNameSpace(Version));
            FileName = XmlUtils.GetElementValue<string>(xmlElement, "FileName", Namespaces.Smev3BasicNameSpace(Version));
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The root is an empty FSAttachment element in the basic namespace.
            var xmlDocument = base.GetXml();
            // Only non-null values are written, in this order: uuid, UserName, Password, FileName.
            if (UUID != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "uuid", Namespaces.Smev3BasicNameSpace(Version), UUID);
            if (UserName != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "UserName", Namespaces.Smev3BasicNameSpace(Version), UserName);
            if (Password != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Password", Namespaces.Smev3BasicNameSpace(Version), Password);
            if (FileName != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "FileName", Namespaces.Smev3BasicNameSpace(Version), FileName);

            return xmlDocument;
        }
    }

    /// <summary>	FS вложение base. </summary>
    [Serializable]
    public abstract class FSAttachmentBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // This is the empty outer element filled by the derived GetXml.
            xmlDocument.LoadXml(string.Format(@"<FSAttachment xmlns=""{0}""></FSAttachment>",
                Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
