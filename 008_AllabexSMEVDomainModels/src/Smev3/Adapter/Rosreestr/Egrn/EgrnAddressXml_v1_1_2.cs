/*
 * Ties the shared ЕГРН address-handling base to the generated classes of the version 1.1.2 address
 * schema. The derived class adds no logic of its own. It supplies the concrete type arguments, the
 * schema text, and a dictionary that maps each XmlAddressType value to its generated class. The
 * dictionary is rebuilt on every call, and only the person-address entry comes from the subject
 * schema rather than the address schema.
 */
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
    using TAddress = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddress;
    using TAddressCityBase = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressCityBase;
    using TAddressElement = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressElement;
    using TAddressElement3 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressElement3;
    using TAddressElement4 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressElement4;
    using THouse = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.THouse;
    using DHouse = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DHouse_v0_1.DHouse;
    using TApartment = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TApartment;
    using DApartment = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.DApartment;

    /// <summary>
    /// TAddressElement4 is passed in two consecutive type-argument positions, so both of those
    /// roles of the base share one generated class.
    /// </summary>
    public class EgrnAddressXml_v1_1_2 : EgrnAddressXml<TAddress, TAddressCityBase, TAddressElement, TAddressElement4, TAddressElement4, TAddressElement3, THouse, DHouse, TApartment, DApartment>
    {
        /// <summary>
        /// The schema text comes from TAddress_v0_1. The using static import of that class also
        /// lets the dictionary's unqualified names, such as TAddressCity, resolve to its nested
        /// types.
        /// </summary>
        public override string XSD => global::Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.XSD;

        /// <inheritdoc/>
        protected override Dictionary<XmlAddressType, Type> GetAddressTypesDict() => new Dictionary<XmlAddressType, Type>()
        {
            { XmlAddressType.TAddressCity, typeof(TAddressCity) },
            { XmlAddressType.TAddress, typeof(TAddress) },
            { XmlAddressType.TAddressCityBorder, typeof(TAddressCityBorder) },
            { XmlAddressType.TAddressLocality, typeof(TAddressLocality) },
            { XmlAddressType.TAddressRegion, typeof(TAddressRegion) },
            { XmlAddressType.TPersonAddress, typeof(global::Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1.TPersonAddress) }
        };
    }
}
