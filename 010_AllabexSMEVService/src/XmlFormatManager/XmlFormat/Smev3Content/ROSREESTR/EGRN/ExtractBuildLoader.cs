/*
 * Provides fill helpers shared by building extract loaders. One flattens building parameters
 * (floors, underground floors, name, area, permitted uses and purpose) into objectValues. The
 * other writes address type, main address and OKS location. Both return without writing anything
 * when their input is null.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System.Collections.Generic;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

    /// <inheritdoc />
    public abstract class ExtractBuildLoader<T> : EgrnInfoLoader<T>
    {
        #region Methods

        /// <summary>
        /// Метод, заполняющий данные об объекте капитального строительства
        /// </summary>
        protected static void FillParamsBuild(Dictionary<string, object> objectValues, IParamsBuild paramsBuild)
        {
            if (paramsBuild == null)
                return;

            // Dictionary.Add throws on an existing key, so floors, underground_floors and name
            // must not already be in objectValues. Values are stored as read, null included.
            objectValues.Add("floors", paramsBuild.Floors);
            objectValues.Add("underground_floors", paramsBuild.UndergroundFloors);
            objectValues.Add("name", paramsBuild.Name);

            // Area is recorded with the square metre unit. Purpose is passed with the
            // BUILD_PURPOSE_TYPE dictionary type after permitted uses are added.
            FillArea(objectValues, paramsBuild.Area, EgrnInfoLoader.AreaUnit.KV_M);
            FillPermittedUses(objectValues, paramsBuild.PermittedUses);
            EgrnInfoLoader.FillDict(objectValues, EgrnInfoLoader.DictType.BUILD_PURPOSE_TYPE, paramsBuild.Purpose);
        }

        /// <summary>
        /// Заполнение местоположения объекта капитального строительства
        /// </summary>
        protected static void FillAddressLocationBuild(Dictionary<string, object> objectValues, AddressLocationBuild addressLocationBuild)
        {
            if (addressLocationBuild == null)
                return;

            FillAdressType(objectValues, addressLocationBuild);
            FillAddressMain(objectValues, addressLocationBuild.Address);
            FillLocationOks(objectValues, addressLocationBuild.Location);
        }

        #endregion
    }
}
