using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DActionCode_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.dRegionsRF_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Генерация запроса по статусам ЕГРН
/// </summary>
public class EgrnStatementXml_v1_1_2 : EgrnStatementXml<requestType,
    sRegionsRF,
    senderTypes,
    DActionCode,
    AttachmentRequestType,
    TValidatedStructuredAttachmentFormat,
    TStructuredAttachmentFormat,
    AttachmentTransferType>
{
    /// <inheritdoc />
    public override string XSD => Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.XSD;
}
