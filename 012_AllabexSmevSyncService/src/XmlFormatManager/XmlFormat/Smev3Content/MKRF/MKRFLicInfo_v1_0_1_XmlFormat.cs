/*
 * Recognises an MKRFLicInfo 1.0.1 SendResponse element and, when processed, only records its Smev3
 * info type: nothing is deserialized or saved beyond that call. IsMKRFLicInfo_v1_0_1 is the static
 * test a caller uses on an element.
 */
using System.Xml;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.XML.Data.XML.Smev3.MKRF.MKRFLicInfo_v1_0_1;
using Allabex.SMU.XML.Serialization;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.MKRF
{
    /// <summary>
    ///     Входящий ответ МКРФ.ЛИЦ_ИНФ
    /// </summary>
    public class MKRFLicInfo_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        public MKRFLicInfo_v1_0_1_XmlFormat(
            XmlDocumentProcessing documentProcessing,
            IParentXmlFormat parentFormat,
            XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsMKRFLicInfo_v1_0_1(XmlElement element)
        {
            // Both the local name and the namespace must match, so a SendResponse element in any
            // other namespace is rejected.
            return element.LocalName == "SendResponse" &&
                   element.NamespaceURI == "urn://x-artefacts-it-ru/MKRFLicInfo/1.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.MKRF_LIC_INFO_v1_0_1_RESPONSE);

            return XmlProcessingResult.Successful;
        }
    }
}
