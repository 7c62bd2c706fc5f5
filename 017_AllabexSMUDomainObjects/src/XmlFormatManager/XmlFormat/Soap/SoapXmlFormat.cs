using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.WS.SOAP;
using Allabex.SMU.XML.Serialization;
using Soap_v1_1 = Allabex.SMU.XML.WS.SOAP.XML.Soap_v1_1;
using Soap_v1_2 = Allabex.SMU.XML.WS.SOAP.XML.Soap_v1_2;
using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Soap
{
    /// <summary> Формат SOAP </summary>
    public class SoapXmlFormat : XmlFormat
    {
        /// <summary> Версия SOAP </summary>
        public SoapVersion SoapVersion { get; private set; }

        /// <summary> Конструктор </summary>
        /// <param name="documentProcessing"> Обработчик XML документа </param>
        /// <param name="parentFormat"> Родительский формат </param>
        /// <param name="element"> XML элемент </param>
        public SoapXmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element) { }

        /// <summary> Обработка формата SOAP </summary>
        /// <returns> Возвращает результат обработки </returns>
        public override XmlProcessingResult Processing()
        {
            // The version has to be set first, because both the log message and the choice of
            // envelope type read it.
            SoapVersion = GetSoapVersion(Element);
            SoapLog();

            // Deserializing runs the version-specific action, which copies the Body elements into
            // ChildElements. Returning ProcessingChildElements then makes the caller hand those
            // elements to their own formats.
            DeserializeBySoapVersion<Soap_v1_1.Envelope, Soap_v1_2.Envelope>(SoapVersion, Element,
                action11: Processing11,
                action12: Processing12);

            return XmlProcessingResult.ProcessingChildElements;
        }

        #region Log

        /// <summary> Логгирование </summary>
        private void SoapLog()
        {
            Logger.InfoFormat("Определен формат SOAP версии {0}.", SoapVersion);
        }

        #endregion

        #region Processing

        private void Processing11(Soap_v1_1.Envelope envelope)
        {
            // Body elements are appended in document order, so the caller tries them in that same
            // order.
            ChildElements.AddRange(envelope.Body.Any);
        }

        private void Processing12(Soap_v1_2.Envelope envelope)
        {
            ChildElements.AddRange(envelope.Body.Any);
        }

        #endregion

        #region Helper

        /// <summary> Десериализовать </summary>
        /// <typeparam name="T11"> Версия SOAP 1.1 </typeparam>
        /// <typeparam name="T12"> Версия SOAP 1.2 </typeparam>
        /// <param name="version"> Версия SOAP </param>
        /// <param name="element"> XML элемент </param>
        /// <param name="action11"> Действие для SOAP 1.1 </param>
        /// <param name="action12"> Действие для SOAP 1.2 </param>
        private static void DeserializeBySoapVersion<T11, T12>(SoapVersion version, XmlElement element, Action<T11> action11, Action<T12> action12)
        {
            // Only the two versions returned by GetSoapVersion are handled. Any other value is
            // rejected instead of being deserialized with an unknown envelope type.
            switch (version)
            {
                case SoapVersion.SOAP11:
                    var envelope11 = Serializer.DeserializeFromXmlElement<T11>(element);
                    action11(envelope11);
                    break;

                case SoapVersion.SOAP12:
                    var envelope12 = Serializer.DeserializeFromXmlElement<T12>(element);
                    action12(envelope12);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Версия SOAP '{0}' не поддерживается.", version));
            }
        }

        #endregion

        #region Static methods

        /// <summary> Получить версию SOAP </summary>
        /// <param name="element"> XML элемент </param>
        private static SoapVersion GetSoapVersion(XmlElement element)
        {
            // Only these namespace URIs are recognised. Any other namespace throws, so IsSoap
            // is meant to check an element before this format is used.
            switch (element.NamespaceURI)
            {
                case "http://schemas.xmlsoap.org/soap/envelope/": return SoapVersion.SOAP11;
                case "http://www.w3.org/2001/06/soap-envelope": return SoapVersion.SOAP12;
                case "http://www.w3.org/2003/05/soap-envelope": return SoapVersion.SOAP12;
            }

            throw new Exception("Не удалось определить версию SOAP.");
        }

        /// <summary> Определить корректность формата что это SOAP </summary>
        /// <param name="element"> XML элемент </param>
        public static bool IsSoap(XmlElement element)
        {
            // The match uses the local name and the namespace URI, so whatever prefix the sender
            // uses does not matter.
            if (element.LocalName != "Envelope")
            {
                return false;
            }

            // This list must stay in step with GetSoapVersion. A namespace accepted here but
            // missing there would throw during Processing.
            switch (element.NamespaceURI)
            {
                case "http://schemas.xmlsoap.org/soap/envelope/": return true;
                case "http://www.w3.org/2001/06/soap-envelope": return true;
                case "http://www.w3.org/2003/05/soap-envelope": return true;
            }

            return false;
        }

        #endregion
    }
}
