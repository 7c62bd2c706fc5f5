using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TObject_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DUnitType_v026;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Запись о значении физической величины
/// </summary>
public class PhysicalValueXml_v1_2_2 : PhysicalValueXml<TObjectPhysicalProperties, TAreaPhysicalValue,
    TLengthPhysicalValue, TVolumePhysicalValue, TMoneyPhysicalValue, TPhysicalValue, DUnitType, TPhysicalValueType>
{
    /// <inheritdoc />
    public PhysicalValueXml_v1_2_2()
        : base()
    {
    }
}
