/*
 * Supplies the version-specific pieces of the ЕГРН adapter: schema classes for object note kinds,
 * the address XSD, and the classes for each address kind. Address filling reads single values by
 * column name through GetCellValue(0, 0, ...). OKATO, OKTMO, FIAS and postal code are always
 * copied. Each requested component is then filled in the order given. Street-level and finer
 * components need the address object to be a TAddress; for any other object SetTAddressComponent
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnAddress;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DHouse_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
    {
        #region Дополнительные сведения

        /// <summary>
        /// Maps a note kind to the schema class that holds it. MARK_NOTE, CONDITIONAL_NUMBER_NOTE
        /// and OLD_NUMBER_NOTE all share TObjectMarkNote. The dictionary is rebuilt on every call,
        /// so adding a kind only needs a new entry here.
        /// </summary>
        private static Type GetObjectNoteType(DObjectNoteType objectNoteType)
        {
            var objectNoteTypesDictionary = new Dictionary<DObjectNoteType, Type>
                {
                    {DObjectNoteType.MARK_NOTE, typeof (TObjectMarkNote)},
                    {DObjectNoteType.CONDITIONAL_NUMBER_NOTE, typeof (TObjectMarkNote)},
                    {DObjectNoteType.OLD_NUMBER_NOTE, typeof (TObjectMarkNote)},
                    {DObjectNoteType.TEXT_NOTE, typeof (TObjectTextNote)},
                    {DObjectNoteType.APARTMENT_USAGE_PURPOSE_NOTE, typeof (TObjectUsagePurposeNote)},
                    {DObjectNoteType.HOUSING_PURPOSE_NOTE, typeof (TObjectHousingPurposeNote)},
                    {DObjectNoteType.ROOM_PURPOSE_NOTE, typeof (TObjectRoomPurposeNote)},
                    {DObjectNoteType.DEFINITION_MP_NOTE, typeof (TObjectDefinitionMPNote)},
                    {DObjectNoteType.INVENTORY_NUM_NOTE, typeof (TObjectInventoryNumNote)},
                    {DObjectNoteType.FLOOR_NOTE, typeof (TObjectFloorNote)},
                    {DObjectNoteType.PIK_NOTE, typeof (TObjectPikNote)},
                    {
                        DObjectNoteType.OLD_CADASTRAL_NUMBER_PURPOSE,
                        typeof(TObjectOldCadastralNumberPurposeNote)
                    }
                };

            // Filled by TryGetValue; it is only read when the lookup succeeded.
            Type objectNoteClassType;
            // An unmapped kind throws from inside the conditional instead of returning null.
            // Callers never receive a null Type.
            return objectNoteTypesDictionary.TryGetValue(objectNoteType, out objectNoteClassType)
                       ? objectNoteClassType
                       : throw GetUnknownObjectNoteTypeException(objectNoteType);
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so the caller can use it in a throw
        /// expression. The message includes the unmapped kind.
        /// </summary>
        private static Exception GetUnknownObjectNoteTypeException(DObjectNoteType type)
        {
            return new Exception($"Неизвестный тип дополнительных сведений {type}.");
        }

        #endregion

        #region EGRN address

        #region Fields

        /// <summary>
        /// Gives the base adapter the address schema text from the v0_1 TAddress schema class of
        /// this version.
        /// </summary>
        protected override string ADDRESS_XSD
        {
            get { return global::Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.XSD; }
        }

        #endregion

        #region EGRN address structures

        #region Base

        /// <summary>
        /// Builds a new dictionary on each call with six entries, one per XmlAddressType value
        /// listed. A caller that changes the result does not affect later calls.
        /// </summary>
        protected override Dictionary<XmlAddressType, Type> GetAddressTypesDict()
        {
            var addressTypesDictionary = new Dictionary<XmlAddressType, Type>
                {
                    {XmlAddressType.AddressCity, typeof (TAddressCity)},
                    {XmlAddressType.Address, typeof (TAddress)},
                    {XmlAddressType.AddressCityBorder, typeof (TAddressCityBorder)},
                    {XmlAddressType.AddressLocality, typeof (TAddressLocality)},
                    {XmlAddressType.AddressRegion, typeof (TAddressRegion)},
                    {XmlAddressType.PersonAddress, typeof (TPersonAddress)}
                };

            return addressTypesDictionary;
        }

        protected override void FillEgrnAddress(DataSet data, IAddress address,
                                                IEnumerable<AdrComponent> adrComponents)
        {
            // The direct cast throws InvalidCastException if the address object is not a
            // TAddressCityBase.
            var addressBase = (TAddressCityBase) address;
            FillEgrnAddress(data, addressBase, adrComponents);
        }

        private void FillEgrnAddress(DataSet data, TAddressCityBase addressBase,
                                     IEnumerable<AdrComponent> adrComponents)
        {
            // These four code fields are set whatever adrComponents contains, even when it is
            // empty.
            addressBase.OKATO = data.GetCellValue(0, 0, "okato").To<string>();
            addressBase.OKTMO = data.GetCellValue(0, 0, "oktmo").To<string>();

            // The null-conditional keeps Fias null when the cell converts to null; otherwise the
            // value is lower-cased.
            addressBase.Fias = (data.GetCellValue(0, 0, "fias_code")).To<string>()?.ToLower();

            addressBase.PostalCode = data.GetCellValue(0, 0, "postal_code").To<string>();

            // Components are applied in enumeration order. A repeated component is read again and
            // overwrites the same property. Values not handled by the switch are skipped.
            foreach (var adrComponent in adrComponents)
                switch (adrComponent)
                {
                    case AdrComponent.KladrCode:
                        addressBase.KLADR = data.GetCellValue(0, 0, "kladr_code").To<string>();
                        break;
                    case AdrComponent.Region:
                        // Each helper is called with a schema-specific element type and its result
                        // is cast to TAddressElement. For example, Region uses TAddressElement2,
                        // while District, City, UrbanDistrict and Locality use TAddressElement3.
                        addressBase.Region =
                            (TAddressElement) GetRegion<TAddressElement2>(data);
                        break;
                    case AdrComponent.Autonomy:
                        addressBase.Autonomy =
                            (TAddressElement) GetAutonomy<TAddressElement1>(data);
                        break;
                    case AdrComponent.District:
                        addressBase.District =
                            (TAddressElement) GetDistrict<TAddressElement3>(data);
                        break;
                    case AdrComponent.City:
                        addressBase.City =
                            (TAddressElement) GetCity<TAddressElement3>(data);
                        break;
                    case AdrComponent.UrbanDistrict:
                        addressBase.UrbanDistrict =
                            (TAddressElement) GetUrbanDistrict<TAddressElement3>(data);
                        break;
                    case AdrComponent.Locality:
                        addressBase.Locality =
                            (TAddressElement) GetLocality<TAddressElement3>(data);
                        break;
                    case AdrComponent.Street:
                    case AdrComponent.AdditionalElement:
                    case AdrComponent.SubordinateElement:
                    case AdrComponent.House:
                    case AdrComponent.Building:
                    case AdrComponent.Structure:
                    case AdrComponent.Apartment:
                    case AdrComponent.Other:
                    case AdrComponent.Note:
                        // The as cast gives null when addressBase is not a TAddress.
                        // SetTAddressComponent then throws ArgumentNullException instead of
                        // silently dropping the component.
                        var address = addressBase as TAddress;
                        SetTAddressComponent(address, data, adrComponent);
                        break;
                }
        }

        private static void SetTAddressComponent(TAddress address, DataSet data, AdrComponent component)
        {
            // The guard reports the failed cast from FillEgrnAddress as an argument error naming
            // the parameter.
            if (address == null)
                throw new ArgumentNullException(nameof(address));

            // Only the nine components routed here from FillEgrnAddress are handled. Any other
            // value leaves the address unchanged.
            switch (component)
            {
                case AdrComponent.Street:
                    // Street and AdditionalElement use TAddressElement4, while SubordinateElement
                    // uses TAddressElement3.
                    address.Street = GetStreet<TAddressElement4>(data);
                    break;
                case AdrComponent.AdditionalElement:
                    address.AdditionalElement = GetAdditionalElement<TAddressElement4>(data);
                    break;
                case AdrComponent.SubordinateElement:
                    address.SubordinateElement = GetSubordinateElement<TAddressElement3>(data);
                    break;
                case AdrComponent.House:
                    // House, Building and Structure share one helper and schema types. Only the
                    // column-name argument passed to it differs.
                    address.House = GetHouseElement<THouse, DHouse>(data, "house");
                    break;
                case AdrComponent.Building:
                    address.Building = GetHouseElement<THouse, DHouse>(data, "building");
                    break;
                case AdrComponent.Structure:
                    address.Structure = GetHouseElement<THouse, DHouse>(data, "structure");
                    break;
                case AdrComponent.Apartment:
                    // Apartment has its own helper and types (TApartment, DApartment), read from
                    // the "apartment" column.
                    address.Apartment = GetApartmentElement<TApartment, DApartment>(data, "apartment");
                    break;
                case AdrComponent.Other:
                    // Other and Note are copied as plain strings from their same-named columns,
                    // with no element structure.
                    address.Other = data.GetCellValue(0, 0, "other").To<string>();
                    break;
                case AdrComponent.Note:
                    address.Note = data.GetCellValue(0, 0, "note").To<string>();
                    break;
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
