/*
 * Shared base for car parking space extract loaders, with helpers for the address and area
 * sections that skip null input.
 */
using System.Collections.Generic;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

// ReSharper disable StringLiteralTypo

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;

public abstract class ExtractCarParkingSpaceLoader<T> : EgrnInfoLoader<T>
{
    protected static void FillAddressLocationCarParkingSpace(Dictionary<string, object> objectValues,
                                                             AddressLocationCarParkingSpace? address)
    {
        if (address == null) return;
        FillAddressOksLocation(objectValues, address.Address);
    }

    /// <summary>
    /// Overload taking the Area wrapper: it unwraps AreaValue and passes it on with AreaUnit.KV_M;
    /// a null Area adds nothing.
    /// </summary>
    protected static void FillArea(Dictionary<string, object> objectValues, Area? area)
    {
        if (area == null) return;
        FillArea(objectValues, area.AreaValue, AreaUnit.KV_M);
    }
}
