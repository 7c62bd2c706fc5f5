/*
 * Fills the value dictionary for a version 02 base-parameters extract of a car parking space, root
 * element extract_base_params_car_parking_space. LoadData sends the CarParkingSpaceRecord of
 * XmlData through the same four fillers as the about-property parking space loader: base record,
 * common object data, area from Params, then the AddressRoom address.
 */
using System;
using System.Collections.Generic;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsCarParkingSpaceV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;

// БАЗОВЫЕ ХАРАКТЕРИСТИКИ ОБЪЕКТА НЕДВИЖИМОСТИ: Машино-место. Версия: 02. Источник: EGRN

public class ExtractBaseParamsCarParkingSpaceLoader : ExtractCarParkingSpaceLoader<ExtractBaseParamsCarParkingSpace>
{
    protected override string     RootElementName => "extract_base_params_car_parking_space";
    protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractBaseParamsCarParkingSpaceV02;

    protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
    {
        FillCarParkingSpaceRecordBaseParams(objectGuid, objectValues, XmlData.CarParkingSpaceRecord);
    }
    private void FillCarParkingSpaceRecordBaseParams(Guid objectGuid, Dictionary<string, object> objectValues,
                                                     CarParkingSpaceRecordBaseParams baseParams)
    {
        FillBaseObjectRecord(objectGuid, objectValues, baseParams);
        FillObjectCommonData(objectValues, baseParams.Object);
        FillArea(objectValues, baseParams.Params);
        // FillAddressLocationCarParkingSpace skips a null AddressRoom and otherwise forwards only
        // its Address part to FillAddressOksLocation.
        FillAddressLocationCarParkingSpace(objectValues, baseParams.AddressRoom);
    }
}
