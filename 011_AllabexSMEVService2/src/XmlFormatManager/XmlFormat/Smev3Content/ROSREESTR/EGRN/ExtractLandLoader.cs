/*
 * Holds fill helpers that flatten land extract data into objectValues. They cover object common
 * data and subtype, area with inaccuracy and area type, category, permitted use, and address with
 * relative position. FillParamsLandCategoryUses chains the area, category and permitted use
 * helpers in that order. Each helper returns without writing when its input, or the nested value
 * it depends on, is null.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System.Collections.Generic;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

    /// <inheritdoc />
    public abstract class ExtractLandLoader<T> : EgrnInfoLoader<T>
    {
        #region Methods

        protected static void FillObjectLand(Dictionary<string, object> objectValues, IObjectLand objectLand)
        {
            if (objectLand == null)
                return;

            // The cast reaches CommonData through IObjectCommonData, and it throws
            // InvalidCastException if the land object does not implement that interface. The
            // subtype is passed with the OBJ_SUBTYPE dictionary type.
            FillCommonData(objectValues, ((IObjectCommonData)objectLand).CommonData);
            EgrnInfoLoader.FillDict(objectValues, EgrnInfoLoader.DictType.OBJ_SUBTYPE, objectLand.Subtype);
        }

        protected static void FillParamsLandCategoryUses(Dictionary<string, object> objectValues, ParamsLandCategoryUses paramsLand)
        {
            if (paramsLand == null)
                return;

            FillLandArea(objectValues, paramsLand.Area);
            FillParamsLandCategoryUsesCategory(objectValues, paramsLand.Category);
            FillAllowedUse(objectValues, paramsLand.PermittedUse);
        }

        protected static void FillAllowedUse(Dictionary<string, object> objectValues, AllowedUse allowedUse)
        {
            // Both the use object and its PermittedUseEstablished must exist. If either is null,
            // land_use_by_doc is not added and neither land use code is passed on.
            if (allowedUse?.PermittedUseEstablished == null)
                return;

            objectValues.Add("land_use_by_doc", allowedUse.PermittedUseEstablished.ByDocument);
            EgrnInfoLoader.FillDict(objectValues, EgrnInfoLoader.DictType.LAND_USE, allowedUse.PermittedUseEstablished.LandUse);
            EgrnInfoLoader.FillDict(objectValues, EgrnInfoLoader.DictType.LAND_USE_540, allowedUse.PermittedUseEstablished.LandUseMer);
        }

        protected static void FillParamsLandCategoryUsesCategory(Dictionary<string, object> objectValues, ParamsLandCategoryUsesCategory category)
        {
            // A category whose Type is null adds nothing, the same as a missing category.
            if (category?.Type == null)
                return;

            EgrnInfoLoader.FillDict(objectValues, EgrnInfoLoader.DictType.LAND_CATEG, category.Type);
        }

        protected static void FillLandArea(Dictionary<string, object> objectValues, LandArea landArea)
        {
            if (landArea == null)
                return;

            // area_inaccuracy is added first, then the area value with the square metre unit, then
            // the type with AREA_TYPE. A duplicate area_inaccuracy key makes Add throw.
            objectValues.Add("area_inaccuracy", landArea.Inaccuracy);
            FillArea(objectValues, landArea.Value, EgrnInfoLoader.AreaUnit.KV_M);
            EgrnInfoLoader.FillDict(objectValues, EgrnInfoLoader.DictType.AREA_TYPE, landArea.Type);
        }

        protected static void FillAddressLocationLand(Dictionary<string, object> objectValues, AddressLocationLand addressLocationLand)
        {
            if (addressLocationLand == null)
                return;

            // Land location comes from RelPosition through FillLocationByARefPoint, whereas
            // building addresses use FillLocationOks.
            FillAdressType(objectValues, addressLocationLand);
            FillAddressMain(objectValues, addressLocationLand.Address);
            FillLocationByARefPoint(objectValues, addressLocationLand.RelPosition);
        }

        #endregion
    }
}
