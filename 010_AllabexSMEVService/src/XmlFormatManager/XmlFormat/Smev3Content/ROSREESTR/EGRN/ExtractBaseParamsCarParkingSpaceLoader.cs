/*
 * Flattens the car parking space record of an extract_base_params_car_parking_space document into
 * objectValues. It runs the same helper order as the about-property parking loader: base record
 * data tied to objectGuid, common object data, area from Params, then the address in AddressRoom.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsCarParkingSpaceV02;

    /// <inheritdoc />
    public class ExtractBaseParamsCarParkingSpaceLoader : ExtractCarParkingSpaceLoader<ExtractBaseParamsCarParkingSpace>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_base_params_car_parking_space";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractBaseParamsCarParkingSpaceV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            // CarParkingSpaceRecord must be present, as the next method reads its members without
            // checking it first.
            FillCarParkingSpaceRecordBaseParams(objectGuid, objectValues, XmlData.CarParkingSpaceRecord);
        }

        private void FillCarParkingSpaceRecordBaseParams(Guid objectGuid, Dictionary<string, object> objectValues, CarParkingSpaceRecordBaseParams baseParams)
        {
            FillBaseObjectRecord(objectGuid, objectValues, baseParams);
            FillObjectCommonData(objectValues, baseParams.Object);
            // This FillArea takes the Params object and skips it when null. Otherwise it stores
            // its AreaValue with the square metre unit.
            FillArea(objectValues, baseParams.Params);
            FillAddressLocationCarParkingSpace(objectValues, baseParams.AddressRoom);
        }

        #endregion
    }
}
