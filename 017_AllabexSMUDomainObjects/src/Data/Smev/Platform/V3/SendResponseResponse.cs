using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    /// <summary>	SendResponseResponse. </summary>
    [Serializable]
    public class SendResponseResponse : SendResponseResponseBase
    {
        /// <summary>	Метаданные сообщения. </summary>
        public MessageMetadataBase MessageMetadata;

        /// <summary>	Подпись. </summary>
        public Signature SMEVSignature;

        /// <summary>	Initializes a new instance of the <see cref="SendResponseResponse" /> class. </summary>
        public SendResponseResponse() { }

        /// <summary>	Initializes a new instance of the <see cref="SendResponseResponse" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public SendResponseResponse(XmlDocument xmlDocument, string version)
        {
            // Version is stored so that the output namespace matches the input.
            Version = version;

            // Metadata stays null when its element is absent and is then left out of GetXml.
            if (XmlUtils.GetElementByTagName(xmlDocument, "MessageMetadata", Namespaces.Smev3NameSpace(version)) != null)
                MessageMetadata = new MessageMetadata(xmlDocument, version);

            var xmlElement = XmlUtils.GetElementByTagName(xmlDocument, "SMEVSignature", Namespaces.Smev3NameSpace(version));
            if (xmlElement != null)
                SMEVSignature = new Signature(xmlElement, version);
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The root is an empty SendResponseResponse element in the namespace for Version.
            var xmlDocument = base.GetXml();

            if (xmlDocument.DocumentElement != null)
            {
                if (MessageMetadata != null)
                {
                    // The metadata root is appended without a null check.
                    var data = MessageMetadata.GetXml().DocumentElement;
                    XmlUtils.AddChildElement(xmlDocument.DocumentElement, data);
                }
                // The signature follows the metadata in child order.
                if (SMEVSignature != null)
                    SMEVSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);
            }

            return xmlDocument;
        }
    }

    /// <summary>	SendResponseResponse base. </summary>
    [Serializable]
    public abstract class SendResponseResponseBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            // This is the empty outer element filled by the derived GetXml.
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(string.Format(@"<SendResponseResponse xmlns=""{0}""></SendResponseResponse>",
                Namespaces.Smev3NameSpace(Version)));
            return xmlDocument;
        }
    }
}
