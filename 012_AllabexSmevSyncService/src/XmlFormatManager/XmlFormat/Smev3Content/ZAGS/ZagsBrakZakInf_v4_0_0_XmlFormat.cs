using System.Xml;
using Allabex.Core.Data;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils;
using BRAKZAKINFResponse = Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsBrakZakInf.v4_0_0.ZagsBrakZakInf_v4_0_0.BRAKZAKINFResponse;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    /// <summary>
    /// Обработка XML: Сведения о заключении брака
    /// (Файл: ZagsBrakZakInf.v4_0_0.ZagsBrakZakInf_v4_0_0.BRAKZAKINFResponse)
    /// </summary>
    public class ZagsBrakZakInf_v4_0_0_XmlFormat : ZagsInf_XmlFormat
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">XML элемент для обработки</param>
        public ZagsBrakZakInf_v4_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) 
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Проверить элемент на то что он является соответствующим XML
        /// </summary>
        /// <param name="element">XML элемент</param>
        public static bool IsZagsBrakZakInf_v4_0_0(XmlElement element)
        {
            // The namespace pins version 4.0.0; any other version is not recognised here.
            return element.LocalName == "BRAKZAKINFResponse" 
                && element.NamespaceURI == "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0";
        }

        /// <summary>
        /// Обработка: Сведения о заключении брака
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            // The type is saved first and is kept even if the later deserialisation or save
            // throws.
            Smev3InfoTypeSave(Smev3InfoType.zags_4_0_0_brakzakinf);
            var response = Serializer.DeserializeFromXmlElement<BRAKZAKINFResponse>(Element);
            // Uses the shared ZagsInf storage through the IZagsInfResponse interface.
            ZagsInfResponseSave(response);
            return XmlProcessingResult.Successful;
        }
    }
}
