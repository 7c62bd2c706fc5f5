using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    /// <summary>	SendRequestRequest. </summary>
    [Serializable]
    public class SendRequestRequest : SendRequestRequestBase
    {
        /// <summary>	(Необязательный) Запрос отправителя. </summary>
        // ReSharper disable once InconsistentNaming
        public SenderProvidedRequestDataBase SenderProvidedRequestData;

        /// <summary>	(Необязательный) Список вложений. </summary>
        public AttachmentContentListBase AttachmentContentList;

        /// <summary>	(Необязательный) Подпись. </summary>
        public Signature CallerInformationSystemSignature;

        /// <summary>	Initializes a new instance of the <see cref="SendRequestRequest" /> class. </summary>
        public SendRequestRequest()
        {
        }

        /// <summary>	Initializes a new instance of the <see cref="SendRequestRequest" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public SendRequestRequest(XmlDocument xmlDocument, string version)
        {
            Version = version;
            // Each optional part is built only when its element is present in the document, so an
            // absent part stays null and is later left out of GetXml.
            if (XmlUtils.GetElementByTagName(xmlDocument, "SenderProvidedRequestData", Namespaces.Smev3NameSpace(version)) != null)
                SenderProvidedRequestData = new SenderProvidedRequestData(xmlDocument, version);

            // The list constructor collects every AttachmentContent element in the whole document,
            // not just those under this list element.
            if (XmlUtils.GetElementByTagName(xmlDocument, "AttachmentContentList", Namespaces.Smev3BasicNameSpace(version)) != null)
                AttachmentContentList = new AttachmentContentList(xmlDocument, version);

            // The signature is built from the element itself, whereas the other parts are handed
            // the whole document and search it again.
            var xmlElement = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature", Namespaces.Smev3NameSpace(version));
            if (xmlElement != null)
                CallerInformationSystemSignature = new Signature(xmlElement, version);
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The base supplies an empty SendRequestRequest root in the namespace chosen by
            // Version, so Version must be set before this call.
            var xmlDocument = base.GetXml();

            // Child order follows the order of these blocks: request data, then attachments, then
            // signature. Reordering them changes the element order in the output.
            if (SenderProvidedRequestData != null)
            {
                var data = SenderProvidedRequestData.GetXml().DocumentElement;
                // A part whose own document has no root adds nothing, rather than a null child.
                if (data != null)
                    XmlUtils.AddChildElement(xmlDocument.DocumentElement, data);
            }

            if (AttachmentContentList != null)
            {
                var data = AttachmentContentList.GetXml().DocumentElement;
                if (data != null)
                    XmlUtils.AddChildElement(xmlDocument.DocumentElement, data);
            }

            // The signature writes itself into this document under the root, unlike the other
            // parts, which are built as separate documents and then appended.
            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);

            return xmlDocument;
        }

        /// <summary>	Sets a system certificate. </summary>
        /// <param name="certificate">	Сертификат. </param>
        public override void SetSystemCertificate(X509Certificate2 certificate)
        {
            // Without a signature object the certificate is dropped silently; create the signature
            // before calling this if it must be kept.
            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.Certificate = certificate;
        }
    }

    /// <summary>	SendRequestRequest base. </summary>
    [Serializable]
    public abstract class SendRequestRequestBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            // Writes only an empty root whose default namespace comes from Version. Derived
            // classes append their children to it.
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(string.Format(@"<SendRequestRequest xmlns=""{0}""></SendRequestRequest>",
                Namespaces.Smev3NameSpace(Version)));
            return xmlDocument;
        }

        /// <summary>	Sets a system certificate. </summary>
        /// <param name="certificate">	Сертификат. </param>
        public abstract void SetSystemCertificate(X509Certificate2 certificate);
    }
}
