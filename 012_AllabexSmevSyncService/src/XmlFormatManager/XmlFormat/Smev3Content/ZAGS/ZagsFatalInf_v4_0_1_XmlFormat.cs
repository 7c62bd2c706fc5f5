using System.Xml;
using Allabex.Core.Data;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils;
using FATALINFResponse = Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsFatalInf.v4_0_1.ZagsFatalInf_v4_0_1.FATALINFResponse;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    /// <summary>
    /// Обработка XML: Получение сведений о смерти
    /// (Файл: ZagsFatalInf.v4_0_1.ZagsFatalInf_v4_0_1.FATALINFResponse)
    /// </summary>
    public class ZagsFatalInf_v4_0_1_XmlFormat : ZagsInf_XmlFormat
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">XML элемент для обработки</param>
        public ZagsFatalInf_v4_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) 
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Проверить элемент на то что он является соответствующим XML
        /// </summary>
        /// <param name="element">XML элемент</param>
        public static bool IsZagsFatalInf_v4_0_1(XmlElement element)
        {
            // Only version 4.0.1 of this namespace matches; the name and the namespace must both
            // be equal.
            return element.LocalName == "FATALINFResponse" 
                && element.NamespaceURI == "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1";
        }

        /// <summary>
        /// Обработка: Получение сведений о смерти
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            // The type record is written before the body is parsed, so a parse failure leaves the
            // type already saved.
            Smev3InfoTypeSave(Smev3InfoType.zags_4_0_1_fatalinf);
            var response = Serializer.DeserializeFromXmlElement<FATALINFResponse>(Element);
            ZagsInfResponseSave(response);
            return XmlProcessingResult.Successful;
        }
    }
}
