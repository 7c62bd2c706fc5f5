using System.Collections.Generic;
using System.Xml;
using Allabex.SMEV.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.WS.SOAP;

namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Soap
{
    /// <summary>
    /// Формат SOAP-документа.
    /// </summary>
    public class SoapXmlFormat : XmlFormat
    {
        /// <summary>
        /// Версия SOAP-документа.
        /// </summary>
        public SoapVersion SoapVersion { get; private set; }

        /// <summary>
        /// Создает формат SOAP-документа.
        /// </summary>
        /// <param name="documentProcessing">Процесс обработки документа.</param>
        /// <param name="parentFormat">Родительский формат.</param>
        /// <param name="element">Элемент XML для обработки.</param>
        public SoapXmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Процесс обработки документа/сообщения.
        /// </summary>
        /// <returns>Результат обработки.</returns>
        public override XmlProcessingResult Processing()
        {
            // The SOAP version is stored before logging, so the log line shows the detected value.
            var message     = SoapHelper.GetSoapBody(Element, out var version);
            SoapVersion     = version;
            SoapLog();

            // The body elements become children that are matched against the registered formats in
            // the next step.
            ChildElements.AddRange(message);

            return XmlProcessingResult.ProcessingChildElements;
        }

        private void SoapLog()
        {
            Logger.InfoFormat("Определен формат SOAP версии {0}.", SoapVersion);
        }

        /// <summary>
        /// Проверка элемента XML на соответствие формату SOAP.
        /// </summary>
        /// <param name="element">Узел XML.</param>
        /// <returns>True - узел XML соответствует формату. False - другой формат.</returns>
        public static bool IsSoap(XmlElement element)
        {
            // The check compares only the local name and the namespace, so any prefix is accepted.
            // Example: "soap:Envelope" and "env:Envelope" both match.
            if (element.LocalName != "Envelope") return false;

            switch (element.NamespaceURI)
            {
                case "http://schemas.xmlsoap.org/soap/envelope/": return true;
                case "http://www.w3.org/2001/06/soap-envelope":   return true;
                case "http://www.w3.org/2003/05/soap-envelope":   return true;
            }
            
            return false;
        }
    }
}
