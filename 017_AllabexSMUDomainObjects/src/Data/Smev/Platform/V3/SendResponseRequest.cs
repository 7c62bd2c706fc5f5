using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    /// <summary>	SendResponseRequest. </summary>
    [Serializable]
    public class SendResponseRequest : SendResponseRequestBase
    {
        /// <summary>	(Необязательный) Запрос отправителя. </summary>
        // ReSharper disable once InconsistentNaming
        public SenderProvidedResponseDataBase SenderProvidedResponseData;

        /// <summary>	(Необязательный) Список вложений. </summary>
        public AttachmentContentListBase AttachmentContentList;

        /// <summary>	(Необязательный) Подпись. </summary>
        public Signature CallerInformationSystemSignature;

        /// <summary>	Initializes a new instance of the <see cref="SendResponseRequest" /> class. </summary>
        public SendResponseRequest()
        {
        }

        /// <summary>	Initializes a new instance of the <see cref="SendResponseRequest" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public SendResponseRequest(XmlDocument xmlDocument, string version)
        {
            // Version is kept so that GetXml writes the namespace that was read.
            Version = version;

            // The response data is built only when its element is present in the request
            // namespace; otherwise it stays null.
            if (XmlUtils.GetElementByTagName(xmlDocument, "SenderProvidedResponseData", Namespaces.Smev3NameSpace(version)) != null)
                SenderProvidedResponseData = new SenderProvidedResponseData(xmlDocument, version);

            // The attachment list is looked up in the basic namespace here, and the list's own
            // element and children are also written in that namespace.
            if (XmlUtils.GetElementByTagName(xmlDocument, "AttachmentContentList", Namespaces.Smev3BasicNameSpace(version)) != null)
                AttachmentContentList = new AttachmentContentList(xmlDocument, version);

            // The signature is built from the element found, not from the whole document.
            var xmlElement = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature", Namespaces.Smev3NameSpace(version));
            if (xmlElement != null)
                CallerInformationSystemSignature = new Signature(xmlElement, version);
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The base gives an empty SendResponseRequest root for Version.
            var xmlDocument = base.GetXml();

            if (xmlDocument.DocumentElement != null)
            {
                // Output order is response data, then attachments, then signature, following these
                // blocks.
                if (SenderProvidedResponseData != null)
                {
                    var data = SenderProvidedResponseData.GetXml().DocumentElement;
                    if (data != null)
                        XmlUtils.AddChildElement(xmlDocument.DocumentElement, data);
                }

                if (AttachmentContentList != null)
                {
                    var data = AttachmentContentList.GetXml().DocumentElement;
                    if (data != null)
                        XmlUtils.AddChildElement(xmlDocument.DocumentElement, data);
                }

                // The signature writes itself directly into this document under the root.
                if (CallerInformationSystemSignature != null)
                    CallerInformationSystemSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);
            }
            return xmlDocument;
        }

        /// <summary>	Sets a system certificate. </summary>
        /// <param name="certificate">	Сертификат. </param>
        public override void SetSystemCertificate(X509Certificate2 certificate)
        {
            // Nothing happens when no signature object exists, so the certificate is lost in that
            // case.
            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.Certificate = certificate;
        }
    }

    /// <summary>	SendResponseRequest base. </summary>
    [Serializable]
    public abstract class SendResponseRequestBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            // This is the empty outer element that the derived GetXml fills in.
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(string.Format(@"<SendResponseRequest xmlns=""{0}""></SendResponseRequest>",
                Namespaces.Smev3NameSpace(Version)));
            return xmlDocument;
        }

        /// <summary>	Sets a system certificate. </summary>
        /// <param name="certificate">	Сертификат. </param>
        public abstract void SetSystemCertificate(X509Certificate2 certificate);
    }
}
