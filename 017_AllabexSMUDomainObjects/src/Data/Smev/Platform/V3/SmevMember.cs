using System;
using System.Xml;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    /// <summary>	SmevMember. </summary>
    [Serializable]
    public class SmevMember : SmevMemberBase
    {
        /// <summary>	Мнемоника. </summary>
        public string Mnemonic;

        /// <summary>	Человекочитаемое название. </summary>
        public string HumanReadableName;

        /// <summary>	Initializes a new instance of the <see cref="SmevMember" /> class. </summary>
        public SmevMember() { }

        /// <summary>	Initializes a new instance of the <see cref="SmevMember" /> class. </summary>
        /// <param name="xmlElement">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public SmevMember(XmlElement xmlElement, string version)
        {
            // Version sets the namespace used for both reading and writing the child values.
            Version = version;
            // The element's local name is kept as TagName so GetXml writes the member back under
            // that same tag. The class is reused for differently named participant elements.
            TagName = xmlElement.LocalName;

            // Both values are read from the child elements of this element in the main namespace.
            Mnemonic = XmlUtils.GetElementValue<string>(xmlElement, "Mnemonic", Namespaces.Smev3NameSpace(version));
            HumanReadableName = XmlUtils.GetElementValue<string>(xmlElement, "HumanReadableName", Namespaces.Smev3NameSpace(version));
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The root tag comes from TagName, which must be set, for example by this constructor,
            // before the call.
            var xmlDocument = base.GetXml();

            // Null values are left out rather than written as empty elements.
            if (Mnemonic != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Mnemonic", Namespaces.Smev3NameSpace(Version), Mnemonic);
            if (HumanReadableName != null)
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "HumanReadableName", Namespaces.Smev3NameSpace(Version), HumanReadableName);

            return xmlDocument;
        }
    }

    /// <summary>	SmevMember base. </summary>
    [Serializable]
    public abstract class SmevMemberBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	(Необязательный) Имя тега. </summary>
        public string TagName;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // The tag name is inserted into the markup as it stands, so TagName must be a valid
            // XML name, or LoadXml fails. For example, TagName "Sender" produces an empty Sender
            // element.
            xmlDocument.LoadXml(string.Format(@"<{0} xmlns=""{1}""></{0}>", TagName,
                Namespaces.Smev3NameSpace(Version)));
            return xmlDocument;
        }
    }
}
