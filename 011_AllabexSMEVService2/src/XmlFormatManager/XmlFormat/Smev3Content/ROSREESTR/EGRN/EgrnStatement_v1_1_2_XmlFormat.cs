/*
 * Adapts the shared EGRN statement processing to the 1.1.2 response type, reporting info type
 * Rr2Zpv111 and writing only the request number into the egrn_data row.
 */
using System.Data;
using System.Xml;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    public class EgrnStatement_v1_1_2_XmlFormat(
        XmlDocumentProcessing documentProcessing,
        IParentXmlFormat parentFormat,
        XmlElement element,
        Smev3XmlFormatDeps deps)
        : EgrnStatement_XmlFormat<EgrnStatement_v1_1_2.responseType>(documentProcessing, parentFormat, element, deps)
    {
        protected override Smev3InfoType GetInfoType => Smev3InfoType.Rr2Zpv111;
        /// <summary>
        /// The response_state columns stay unset for this version; the base class still adds the
        /// group top requisites afterwards.
        /// </summary>
        protected override void FillData(int linkInResp, DataRow row, EgrnStatement_v1_1_2.responseType response, List<AttachmentData> attachmentXmlDocuments)
        {
            row.SetValue("request_number", response.RequestNumber);
        }
    }
}
