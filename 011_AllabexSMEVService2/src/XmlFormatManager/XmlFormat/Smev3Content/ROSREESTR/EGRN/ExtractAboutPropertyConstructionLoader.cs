/*
 * Fills the value dictionary for a version 02 construction extract about a property, root element
 * extract_about_property_construction. LoadData gives the ConstructionRecord of XmlData to a
 * helper that runs inherited fillers in a fixed order: base record, common object data,
 * construction parameters, then address with location.
 */
using System;
using System.Collections.Generic;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyConstructionV02;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;

// УЧЁТ Объект недвижимости: Сооружение. Версия: 02. Источник: EGRN

public class ExtractAboutPropertyConstructionLoader : ExtractConstructionLoader<ExtractAboutPropertyConstruction>
{
    protected override string         RootElementName => "extract_about_property_construction";
    protected override EgrnExtractType ExtractType     => EgrnExtractType.ExtractAboutPropertyConstructionV02;

    protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
    {
        FillConstructionRecordAboutProperty(objectGuid, objectValues, XmlData.ConstructionRecord);
    }

    private void FillConstructionRecordAboutProperty(Guid objectGuid, Dictionary<string, object> objectValues,
                                                     ConstructionRecordAboutProperty property)
    {
        // Only this first step receives the Guid; the other three steps work on parts of the
        // record and write into the same shared dictionary.
        FillBaseObjectRecord(objectGuid, objectValues, property);
        FillObjectCommonData(objectValues, property.Object);
        FillParamsConstructionAll(objectValues, property.Params);
        FillAddressLocationConstruction(objectValues, property.AddressLocation);
    }
}
