/*
 * Fills an EGRN address object from row 0 of table 0 of a DataSet. Code fields such as OKATO,
 * OKTMO, FIAS and postal code are set unconditionally. A caller-supplied list of components then
 * decides which other parts are read. Region down to locality go onto the base city address.
 * Street and finer parts go through SetTAddressComponent, which needs the target to be a full
 * TAddress.
 */
namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;
using System;
using System.Collections.Generic;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
using System.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DHouse_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Common;

public partial class EgrnAdapter_v1_2_2 : EgrnAdapter
{

	#region FillAddress

	/// <summary>
	/// Components appear in whatever order the caller lists them, and a repeated component simply
	/// overwrites the same field again.
	/// </summary>
	private void FillEgrnAddress(DataSet data, TAddressCityBase addressBase, IEnumerable<AdrComponent> adrComponents)
	{
		addressBase.OKATO = data.GetCellValue(0, 0, "okato").To<string>();
		addressBase.OKTMO = data.GetCellValue(0, 0, "oktmo").To<string>();
		// The FIAS code is lower-cased, and a null cell stays null because of the null-conditional
		// call.
		addressBase.Fias = data.GetCellValue(0, 0, "fias_code").To<string>()?.ToLower();
		addressBase.PostalCode = data.GetCellValue(0, 0, "postal_code").To<string>();
		foreach (var item in adrComponents)
		{
			switch (item)
			{
				case AdrComponent.KladrCode:
					addressBase.KLADR = data.GetCellValue(0, 0, "kladr_code").To<string>();
					break;
				case AdrComponent.Region:
					addressBase.Region = GetRegion<TAddressElement2>(data);
					break;
				case AdrComponent.Autonomy:
					addressBase.Autonomy = GetAutonomy<TAddressElement1>(data);
					break;
				case AdrComponent.District:
					addressBase.District = GetDistrict<TAddressElement3>(data);
					break;
				case AdrComponent.City:
					addressBase.City = GetCity<TAddressElement3>(data);
					break;
				case AdrComponent.UrbanDistrict:
					addressBase.UrbanDistrict = GetUrbanDistrict<TAddressElement3>(data);
					break;
				case AdrComponent.Locality:
					addressBase.Locality = GetLocality<TAddressElement3>(data);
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
					// If addressBase is not a TAddress, the as-cast yields null and
					// SetTAddressComponent throws ArgumentNullException, so these components are
					// only valid for full addresses.
					var i = addressBase as TAddress;
					SetTAddressComponent(i, data, item);
					break;
			}
		}
	}

	/// <summary>
	/// Распределяет компоненты адреса по адресным полям
	/// </summary>
	private static void SetTAddressComponent(TAddress address, DataSet data, AdrComponent component)
	{
		// Components not named in the switch below, such as Region or City, are ignored without
		// error.
		if (address == null) throw new ArgumentNullException(nameof(address));
		switch (component)
		{
			case AdrComponent.Street:
				address.Street = GetStreet<TAddressElement4Street>(data);
				break;
			case AdrComponent.AdditionalElement:
				address.AdditionalElement = GetAdditionalElement<TAddressElement4>(data);
				break;
			case AdrComponent.SubordinateElement:
				address.SubordinateElement = GetSubordinateElement<TAddressElement3>(data);
				break;
			case AdrComponent.House:
				// House, building and structure share one helper and type pair, and differ only in
				// the column name passed in.
				address.House = GetHouseElement<THouse, DHouse>(data, "house");
				break;
			case AdrComponent.Building:
				address.Building = GetHouseElement<THouse, DHouse>(data, "building");
				break;
			case AdrComponent.Structure:
				address.Structure = GetHouseElement<THouse, DHouse>(data, "structure");
				break;
			case AdrComponent.Apartment:
				address.Apartment = GetApartmentElement<TApartment, DApartment>(data, "apartment");
				break;
			case AdrComponent.Other:
				// Other and Note are plain text taken from single columns, with no element type
				// wrapping them.
				address.Other = data.GetCellValue(0, 0, "other").To<string>();
				break;
			case AdrComponent.Note:
				address.Note = data.GetCellValue(0, 0, "note").To<string>();
				break;
		}
	}

	#endregion
}
