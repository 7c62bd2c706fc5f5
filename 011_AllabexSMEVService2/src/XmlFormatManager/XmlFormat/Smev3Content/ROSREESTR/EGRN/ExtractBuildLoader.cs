/*
 * Shared base for building extract loaders, adding helpers that copy building parameters and
 * building address data into the value dictionary. Each helper returns without writing anything
 * when its input is null.
 */
using System.Collections.Generic;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;

public abstract class ExtractBuildLoader<T> : EgrnInfoLoader<T>
{
    protected static void FillParamsBuild(Dictionary<string, object> objectValues, IParamsBuild? paramsBuild)
    {
        if (paramsBuild == null) return;
        // Dictionary.Add throws ArgumentException on a key already present, so this method may run
        // only once per dictionary; area with AreaUnit.KV_M, permitted uses and purpose under
        // DictType.BUILD_PURPOSE_TYPE follow.
        objectValues.Add("floors", paramsBuild.Floors);
        objectValues.Add("underground_floors", paramsBuild.UndergroundFloors);
        objectValues.Add("name", paramsBuild.Name);
        FillArea(objectValues, paramsBuild.Area, AreaUnit.KV_M);
        FillPermittedUses(objectValues, paramsBuild.PermittedUses);
        FillDict(objectValues, DictType.BUILD_PURPOSE_TYPE, paramsBuild.Purpose);
    }

    protected static void FillAddressLocationBuild(Dictionary<string, object> objectValues,
                                                   AddressLocationBuild? addressLocationBuild)
    {
        if (addressLocationBuild == null) return;
        FillAdressType(objectValues, addressLocationBuild);
        FillAddressMain(objectValues, addressLocationBuild.Address);
        FillLocationOks(objectValues, addressLocationBuild.Location);
    }
}
