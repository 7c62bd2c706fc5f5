using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using BRAKRASTINFResponse = Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsBrakRastInf.v4_0_0.ZagsBrakRastInf_v4_0_0.BRAKRASTINFResponse;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    /// <summary>
    /// Обработка XML: Сведения о расторжении брака
    /// (Файл: ZagsBrakRastInf.v4_0_0.ZagsBrakRastInf_v4_0_0.BRAKRASTINFResponse)
    /// </summary>
    public class ZagsBrakRastInf_v4_0_0_XmlFormat : ZagsInf_XmlFormat
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">XML элемент для обработки</param>
        public ZagsBrakRastInf_v4_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) 
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Проверить элемент на то что он является соответствующим XML
        /// </summary>
        /// <param name="element">XML элемент</param>
        public static bool IsZagsBrakRastInf_v4_0_0(XmlElement element)
        {
            // Both the local name and this exact versioned namespace must match, so other versions
            // of the schema are not handled by this class.
            return element.LocalName == "BRAKRASTINFResponse" 
                && element.NamespaceURI == "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0";
        }

        /// <summary>
        /// Обработка: Сведения о расторжении брака
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            // The info type is recorded before deserialisation, so it is saved even if the body
            // then fails to deserialise.
            Smev3InfoTypeSave(Smev3InfoType.zags_4_0_0_brakrastinf);
            var response = Serializer.DeserializeFromXmlElement<BRAKRASTINFResponse>(Element);
            // Storage is shared through ZagsInf_XmlFormat, so this reply goes into the same tables
            // as the other ZagsInf replies.
            ZagsInfResponseSave(response);
            return XmlProcessingResult.Successful;
        }

    }
}
