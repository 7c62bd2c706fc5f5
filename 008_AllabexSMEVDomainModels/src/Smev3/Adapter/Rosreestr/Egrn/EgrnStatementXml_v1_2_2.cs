using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons.DActionCode_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons.DRegionsRF_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.EgrnStatement_v1_2_2;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Генерация запроса по статусам ЕГРН
/// </summary>
public class EgrnStatementXml_v1_2_2 : EgrnStatementXml<requestType,
    dRegionsRF,
    senderTypes,
    DActionCode,
    AttachmentRequestType,
    TValidatedStructuredAttachmentFormat,
    TStructuredAttachmentFormat,
    AttachmentTransferType>
{
    /// <inheritdoc />
    public override string XSD => Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.EgrnStatement_v1_2_2.XSD;
}
