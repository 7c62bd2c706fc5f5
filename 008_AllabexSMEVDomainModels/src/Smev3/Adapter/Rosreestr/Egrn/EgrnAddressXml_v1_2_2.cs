/*
 * Binds the generic EGRN address base to the 1.2.2 schema classes. It supplies the XSD text of the
 * TAddress_v026 schema and the table that says which concrete class stands for each
 * XmlAddressType. Only these two members are defined here; everything else comes from the generic
 * base, with all ten type arguments fixed to their 1.2.2 counterparts.
 */
namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using Types = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
    using EgrnAddress = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.TAddress;
    using EgrnAddressCityBase = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.TAddressCityBase;
    using EgrnAddressElement = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.TAddressElement;
    using EgrnAddressElement4 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.TAddressElement4;
    using EgrnAddressElement4Street = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.TAddressElement4Street;
    using EgrnAddressElement3 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.TAddressElement3;
    using EgrnAddressHouse = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.THouse;
    using EgrnAddressHouseType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DHouse_v026.DHouse;
    using EgrnAddressPremise = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.TApartment;
    using EgrnAddressPremiseType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.DApartment;

    /// <summary>
    /// Адрес ЕГРН 1.2.2
    /// </summary>
    public class EgrnAddressXml_v1_2_2
        : EgrnAddressXml<EgrnAddress, EgrnAddressCityBase, EgrnAddressElement, EgrnAddressElement4Street,
            EgrnAddressElement4, EgrnAddressElement3, EgrnAddressHouse, EgrnAddressHouseType, EgrnAddressPremise,
            EgrnAddressPremiseType>
    {
        /// <inheritdoc/>
        public override string XSD => Types.TAddress_v026.XSD;

        /// <inheritdoc/>
        protected override System.Collections.Generic.Dictionary<XmlAddressType, System.Type> GetAddressTypesDict()
        {
            // A new dictionary is built on every call, so each caller gets its own copy. Six
            // address kinds are mapped: most point into TAddress_v026, while TPersonAddress comes
            // from TSubject_v026. The collection initializer calls Add, so a repeated key would
            // throw ArgumentException when the method runs. A kind absent from this map has no
            // 1.2.2 class supplied by this version.
            return new System.Collections.Generic.Dictionary<XmlAddressType, System.Type>
                   {
                       {XmlAddressType.TAddressCity, typeof(Types.TAddress_v026.TAddressCity)},
                       {XmlAddressType.TAddress, typeof(EgrnAddress)},
                       {
                           XmlAddressType.TAddressCityBorder,
                           typeof(Types.TAddress_v026.TAddressCityBorder)
                       },
                       {
                           XmlAddressType.TAddressLocality,
                           typeof(Types.TAddress_v026.TAddressLocality)
                       },
                       {XmlAddressType.TAddressRegion, typeof(Types.TAddress_v026.TAddressRegion)},
                       {XmlAddressType.TPersonAddress, typeof(Types.TSubject_v026.TPersonAddress)}
                   };
        }
    }
}
