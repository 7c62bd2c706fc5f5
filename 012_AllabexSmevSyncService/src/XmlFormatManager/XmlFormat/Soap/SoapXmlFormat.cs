using System.Collections.Generic;
using System.Xml;
using Allabex.SMU.WS.SOAP;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Soap
{
    /// <summary>
    /// Обработка SOAP пакета
    /// </summary>
    public class SoapXmlFormat : XmlFormat
    {
        #region Properties

        /// <summary>
        /// Версия SOAP
        /// </summary>
        public SoapVersion SoapVersion { get; private set; }

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">XML элемент для обработки</param>
        public SoapXmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Обработка SOAP пакета
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            // The SOAP version is found in the same call that gets the bodies, and it is stored
            // before logging so that the log message shows it.
            var soapBodys = SoapHelper.GetSoapBody(Element, out var soapVersion);
            SoapVersion = soapVersion;

            SoapLog();

            // The bodies become the elements for the next level, and returning
            // ProcessingChildElements makes the walker descend into them.
            ChildElements.AddRange(soapBodys);
            return XmlProcessingResult.ProcessingChildElements;
        }

        /// <summary>
        /// Лог определения SOAP
        /// </summary>
        private void SoapLog()
        {
            Logger.Info($@"Определен формат SOAP версии {SoapVersion}.");
        }

        /// <summary>
        /// Проверить элемент на то что он является SOAP пакетом
        /// </summary>
        /// <param name="element">XML элемент</param>
        public static bool IsSoap(XmlElement element)
        {
            // An element is a SOAP envelope only if its local name is Envelope and its namespace
            // is one of the URIs below; prefixes do not matter.
            if (element.LocalName != "Envelope") return false;
            // ReSharper disable once RedundantIfElseBlock
            var ns = element.NamespaceURI;
            // ReSharper disable StringLiteralTypo
            if (ns == "http://schemas.xmlsoap.org/soap/envelope/" || ns == "http://www.w3.org/2001/06/soap-envelope" || ns == "http://www.w3.org/2003/05/soap-envelope")
                return true;
            else
                return false;
            // ReSharper restore StringLiteralTypo
        }
    }
}
