using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DRequestType_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TRequest_v026;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Генерация запроса по статусам ЕГРН
/// </summary>
public class EgrnRequestXml_v1_2_2 : EgrnRequestXml<TRequest, TStatementFile, TFile, DRequestType>
{
    /// <inheritdoc />
    public override string XSD => Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TRequest_v026.XSD;
}
