using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using NALZAPAKTResponse = Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsNalZapAkt.v4_0_0.ZagsNalZapAkt_v4_0_0.NALZAPAKTResponse;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    /// <summary>
    /// Обработка XML: Запрос на наличие записи акта о государственной регистрации смерти
    /// (Файл: ZagsNalZapAkt.v4_0_0.ZagsNalZapAkt_v4_0_0.NALZAPAKTResponse)
    /// </summary>
    public class ZagsNalZapAkt_v4_0_0_XmlFormat : ZagsInf_XmlFormat
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">XML элемент для обработки</param>
        public ZagsNalZapAkt_v4_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Проверить элемент на то что он является соответствующим XML
        /// </summary>
        /// <param name="element">XML элемент</param>
        public static bool IsZagsNalZapAkt_v4_0_0(XmlElement element)
        {
            // The name and this exact versioned namespace must both match.
            return element.LocalName == "NALZAPAKTResponse"
                && element.NamespaceURI == "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0";
        }

        /// <summary>
        /// Обработка: Запрос на наличие записи акта о государственной регистрации смерти
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            // The type is recorded before parsing, so it stays saved even if the reply cannot be
            // deserialised.
            Smev3InfoTypeSave(Smev3InfoType.zags_4_0_0_nalzapakt);
            var response = Serializer.DeserializeFromXmlElement<NALZAPAKTResponse>(Element);
            // The reply goes into the shared ZagsInf tables through the base class.
            ZagsInfResponseSave(response);
            return XmlProcessingResult.Successful;
        }
    }
}
