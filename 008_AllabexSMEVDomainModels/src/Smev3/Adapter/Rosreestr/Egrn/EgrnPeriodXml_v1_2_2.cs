using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.RequestEGRN_v026;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Период
/// </summary>
public class EgrnPeriodXml_v1_2_2 : EgrnPeriodXml<TBasePeriod, PeriodType, TInterval>
{
    /// <inheritdoc />
    public EgrnPeriodXml_v1_2_2()
        : base()
    {
    }
}
