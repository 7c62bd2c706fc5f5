/*
 * Fills the value dictionary for a version 02 car parking space extract about a property, root
 * element extract_about_property_car_parking_space. LoadData passes the CarParkingSpaceRecord of
 * XmlData to a helper that calls inherited fillers in this order: base record, common object data,
 * area, address.
 */
using System;
using System.Collections.Generic;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyCarParkingSpaceV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;

// УЧЁТ Объект недвижимости: Машино-место. Версия: 02. Источник: EGRN

public class ExtractAboutPropertyCarParkingSpaceLoader : ExtractCarParkingSpaceLoader<ExtractAboutPropertyCarParkingSpace>
{
    protected override string     RootElementName => "extract_about_property_car_parking_space";
    protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractAboutPropertyCarParkingSpaceV02;

    protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
    {
        FillCarParkingSpaceRecordAboutProperty(objectGuid, objectValues, XmlData.CarParkingSpaceRecord);
    }
    private void FillCarParkingSpaceRecordAboutProperty(Guid objectGuid, Dictionary<string, object> objectValues,
                                                        CarParkingSpaceRecordAboutProperty property)
    {
        FillBaseObjectRecord(objectGuid, objectValues, property);
        FillObjectCommonData(objectValues, property.Object);
        // Params goes to the FillArea overload of ExtractCarParkingSpaceLoader, which adds nothing
        // when it is null and otherwise records its AreaValue with AreaUnit.KV_M.
        FillArea(objectValues, property.Params);
        FillAddressLocationCarParkingSpace(objectValues, property.AddressRoom);
    }
}
