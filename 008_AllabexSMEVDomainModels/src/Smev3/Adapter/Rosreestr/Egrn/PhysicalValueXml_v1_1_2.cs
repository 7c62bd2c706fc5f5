namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using EgrnAreaPhysicalValue = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TAreaPhysicalValue;
    using EgrnLengthPhysicalValue = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TLengthPhysicalValue;
    using EgrnMoneyPhysicalValue = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TMoneyPhysicalValue;
    using EgrnObjectPhysicalProperties = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TObjectPhysicalProperties;
    using EgrnPhysicalValue = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TPhysicalValue;
    using EgrnPhysicalValueType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TPhysicalValueType;
    using EgrnUnitType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DUnitType_v0_1.DUnitType;
    using EgrnVolumePhysicalValue = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TVolumePhysicalValue;

    /// <summary>
    /// ФизическоеЗначение ЕГРН 1.1.2
    /// </summary>
    public class PhysicalValueXml_v1_1_2
        : PhysicalValueXml<EgrnObjectPhysicalProperties, EgrnAreaPhysicalValue, EgrnLengthPhysicalValue,
            EgrnVolumePhysicalValue, EgrnMoneyPhysicalValue, EgrnPhysicalValue, EgrnUnitType, EgrnPhysicalValueType>
    {
    }
}
