/*
 * Fills the value dictionary for a version 02 base-parameters extract of a building, root element
 * extract_base_params_build. It runs the same four fillers as the about-property building loader,
 * in the same order, on the BuildRecord of XmlData; only the root name, extract type and record
 * type differ.
 */
using System;
using System.Collections.Generic;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsBuildV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;

// БАЗОВЫЕ ХАРАКТЕРИСТИКИ ОБЪЕКТА НЕДВИЖИМОСТИ: Здание. Версия: 02. Источник: EGRN

public class ExtractBaseParamsBuildLoader : ExtractBuildLoader<ExtractBaseParamsBuild>
{
    protected override string     RootElementName => "extract_base_params_build";
    protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractBaseParamsBuildV02;

    protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
    {
        FillBuildRecordBaseParams(objectGuid, objectValues, XmlData.BuildRecord);
    }

    private void FillBuildRecordBaseParams(Guid objectGuid, Dictionary<string, object> objectValues,
                                           BuildRecordBaseParams baseParams)
    {
        FillBaseObjectRecord(objectGuid, objectValues, baseParams);
        FillObjectCommonData(objectValues, baseParams.Object);
        // FillParamsBuild adds floors, underground_floors and name with Dictionary.Add, so none of
        // these keys may already be in the dictionary when it runs.
        FillParamsBuild(objectValues, baseParams.Params);
        FillAddressLocationBuild(objectValues, baseParams.AddressLocation);
    }
}
