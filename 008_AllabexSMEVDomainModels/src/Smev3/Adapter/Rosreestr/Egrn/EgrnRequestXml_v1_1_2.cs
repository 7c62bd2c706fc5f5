using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRequestType_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRequest_v0_12;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Генерация запроса по статусам ЕГРН
/// </summary>
public class EgrnRequestXml_v1_1_2 : EgrnRequestXml<TRequest, TStatementFile, TFile, DRequestType>
{
    /// <inheritdoc />
    public override string XSD => Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRequest_v0_12.XSD;
}
