using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    /// <summary>	SendRequestResponse. </summary>
    [Serializable]
    public class SendRequestResponse : SendRequestResponseBase
    {
        /// <summary>	Метаданные сообщения. </summary>
        public MessageMetadataBase MessageMetadata;

        /// <summary>	Подпись. </summary>
        public Signature SMEVSignature;

        /// <summary>	Initializes a new instance of the <see cref="SendRequestResponse" /> class. </summary>
        public SendRequestResponse() { }

        /// <summary>	Initializes a new instance of the <see cref="SendRequestResponse" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public SendRequestResponse(XmlDocument xmlDocument, string version)
        {
            // Version is stored so that GetXml later writes the same namespace that was read.
            Version = version;

            // Metadata is parsed only when its element is present; otherwise it stays null and is
            // skipped on output.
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
            // The root is an empty SendRequestResponse element in the namespace for Version.
            var xmlDocument = base.GetXml();
            if (xmlDocument.DocumentElement != null)
            {
                if (MessageMetadata != null)
                {
                    // Unlike the request classes, a null root from the metadata is not checked
                    // before it is appended.
                    var data = MessageMetadata.GetXml().DocumentElement;
                    XmlUtils.AddChildElement(xmlDocument.DocumentElement, data);
                }
                // The signature goes after the metadata because it is appended later to the same
                // root.
                if (SMEVSignature != null)
                    SMEVSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);
            }
            return xmlDocument;
        }
    }

    /// <summary>	SendRequestResponse base. </summary>
    [Serializable]
    public abstract class SendRequestResponseBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            // Derived classes append their children to this empty root, so the tag name and
            // namespace here set the outer element of the message.
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(string.Format(@"<SendRequestResponse xmlns=""{0}""></SendRequestResponse>",
                Namespaces.Smev3NameSpace(Version)));
            return xmlDocument;
        }
    }
}
