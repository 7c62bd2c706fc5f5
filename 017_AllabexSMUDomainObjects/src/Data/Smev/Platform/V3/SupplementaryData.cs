using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    /// <summary>	Вспомогательные данные. </summary>
    [Serializable]
    public class SupplementaryData : SupplementaryDataBase
    {
        /// <summary>	Тип детектированного содержимого. </summary>
        public string DetectedContentTypeName;

        /// <summary>	Тип взаимодействия. </summary>
        public InteractionType InteractionType;

        /// <summary>	Initializes a new instance of the <see cref="SupplementaryData" /> class. </summary>
        public SupplementaryData() { }

        /// <summary>	Initializes a new instance of the <see cref="SupplementaryData" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public SupplementaryData(XmlDocument xmlDocument, string version)
        {
            // Version is stored so both children are written back in the namespaces they were read
            // from.
            Version = version;

            // The content type is in the main namespace.
            DetectedContentTypeName = XmlUtils.GetElementValue<string>(xmlDocument, "DetectedContentTypeName", Namespaces.Smev3NameSpace(Version));
            // The interaction type is read from the basic namespace and converted to the
            // InteractionType enum by the utility.
            InteractionType = XmlUtils.GetElementValue<InteractionType>(xmlDocument, "InteractionType", Namespaces.Smev3BasicNameSpace(Version));
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The root is an empty SupplementaryData element in the main namespace.
            var xmlDocument = base.GetXml();

            // The content type is written only when it is not null.
            if (DetectedContentTypeName != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "DetectedContentTypeName", Namespaces.Smev3NameSpace(Version), DetectedContentTypeName);

            // The interaction type is always written, using the enum member name; for a new
            // instance that is the enum's default value.
            XmlUtils.AddChildElement(xmlDocument.DocumentElement, "InteractionType", Namespaces.Smev3BasicNameSpace(Version), InteractionType.ToString());

            return xmlDocument;
        }
    }

    /// <summary>	Дополнительные данные base. </summary>
    [Serializable]
    public abstract class SupplementaryDataBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(string.Format(@"<SupplementaryData xmlns=""{0}""></SupplementaryData>",
                Namespaces.Smev3NameSpace(Version)));
            return xmlDocument;
        }
    }
}
