using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    /// <summary>	SmevAsyncProcessingMessage. </summary>
    [Serializable]
    public class SmevAsyncProcessingMessage : SmevAsyncProcessingMessageBase
    {
        /// <summary>	Данные о статусе. </summary>
        public AsyncProcessingStatusDataBase AsyncProcessingStatusData;

        /// <summary>	Подпись. </summary>
        public Signature SMEVSignature;

        /// <summary>	Initializes a new instance of the <see cref="SmevAsyncProcessingMessage" /> class. </summary>
        public SmevAsyncProcessingMessage() { }

        /// <summary>	Initializes a new instance of the <see cref="SmevAsyncProcessingMessage" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public SmevAsyncProcessingMessage(XmlDocument xmlDocument, string version)
        {
            // Version is kept for the output namespace.
            Version = version;

            // Status data is parsed only when its element exists; otherwise it stays null and is
            // skipped on output.
            if (XmlUtils.GetElementByTagName(xmlDocument, "AsyncProcessingStatusData", Namespaces.Smev3NameSpace(version)) != null)
                AsyncProcessingStatusData = new AsyncProcessingStatusData(xmlDocument, version);

            var xmlElement = XmlUtils.GetElementByTagName(xmlDocument, "SMEVSignature", Namespaces.Smev3NameSpace(version));
            if (xmlElement != null)
                SMEVSignature = new Signature(xmlElement, version);
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The root is an empty SmevAsyncProcessingMessage element in the namespace for
            // Version.
            var xmlDocument = base.GetXml();
            if (xmlDocument.DocumentElement != null)
            {
                if (AsyncProcessingStatusData != null)
                {
                    // The status data root is appended without a null check.
                    var data = AsyncProcessingStatusData.GetXml().DocumentElement;
                    XmlUtils.AddChildElement(xmlDocument.DocumentElement, data);
                }
                // The signature is written after the status data.
                if (SMEVSignature != null)
                    SMEVSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);
            }
            return xmlDocument;
        }
    }

    /// <summary>	SmevAsyncProcessingMessage base. </summary>
    [Serializable]
    public abstract class SmevAsyncProcessingMessageBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            // This is the empty outer element filled by the derived GetXml.
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(string.Format(@"<SmevAsyncProcessingMessage xmlns=""{0}""></SmevAsyncProcessingMessage>",
                Namespaces.Smev3NameSpace(Version)));
            return xmlDocument;
        }
    }
}
