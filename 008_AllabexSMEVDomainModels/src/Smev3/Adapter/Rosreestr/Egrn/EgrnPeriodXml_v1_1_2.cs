using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Период
/// </summary>
public class EgrnPeriodXml_v1_1_2 : EgrnPeriodXml<TBasePeriod, PeriodType, TInterval>
{
    /// <inheritdoc />
    public EgrnPeriodXml_v1_1_2()
        : base()
    {
    }
}
