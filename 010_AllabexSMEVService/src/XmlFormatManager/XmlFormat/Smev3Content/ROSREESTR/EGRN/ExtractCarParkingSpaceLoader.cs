/*
 * Gives car parking space loaders two helpers. One writes the address through
 * FillAddressOksLocation; the other records the area value in square metres. Both skip null input.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System.Collections.Generic;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

    /// <inheritdoc />
    public abstract class ExtractCarParkingSpaceLoader<T> : EgrnInfoLoader<T>
    {
        #region Methods

        /// <summary>
        /// Заполянение местоположения объекта недвижимости
        /// </summary>
        protected static void FillAddressLocationCarParkingSpace(Dictionary<string, object> objectValues, AddressLocationCarParkingSpace address)
        {
            if (address == null)
                return;

            FillAddressOksLocation(objectValues, address.Address);
        }
        /// <summary>
        /// This overload takes an Area wrapper, returns on null, and otherwise unwraps AreaValue.
        /// It then delegates to the three-argument FillArea with the square metre unit.
        /// </summary>
        protected static void FillArea(Dictionary<string, object> objectValues, Area area)
        {
            if (area == null)
                return;

            FillArea(objectValues, area.AreaValue, EgrnInfoLoader.AreaUnit.KV_M);
        }

        #endregion
    }
}
