/*
 * Fills the value dictionary for a version 02 building extract about a property, root element
 * extract_about_property_build. LoadData hands the BuildRecord of XmlData to a helper that runs
 * four inherited fillers in a fixed order: base record, common object data, building parameters,
 * then address with location.
 */
using System;
using System.Collections.Generic;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyBuildV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;

// УЧЁТ Объект недвижимости: Здание. Версия: 02. Источник: EGRN

public class ExtractAboutPropertyBuildLoader : ExtractBuildLoader<ExtractAboutPropertyBuild>
{
    protected override string     RootElementName => "extract_about_property_build";
    protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractAboutPropertyBuildV02;

    protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
    {
        FillBuildRecordAboutProperty(objectGuid, objectValues, XmlData.BuildRecord);
    }

    private void FillBuildRecordAboutProperty(Guid objectGuid, Dictionary<string, object> objectValues,
                                              BuildRecordAboutProperty property)
    {
        // Order matters where fillers use Dictionary.Add, as FillParamsBuild does: a key already
        // written by an earlier step makes the later Add throw ArgumentException.
        FillBaseObjectRecord(objectGuid, objectValues, property);
        FillObjectCommonData(objectValues, property.Object);
        FillParamsBuild(objectValues, property.Params);
        FillAddressLocationBuild(objectValues, property.AddressLocation);
    }
}
