/*
 * Flattens the car parking space record of an extract_about_property_car_parking_space document
 * into objectValues. It runs inherited helpers in order: base record data tied to objectGuid,
 * common object data, area from Params, then the address held in AddressRoom. The overridden root
 * element name and extract type identify the document this class handles.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyCarParkingSpaceV02;

    /// <inheritdoc />
    public class ExtractAboutPropertyCarParkingSpaceLoader : ExtractCarParkingSpaceLoader<ExtractAboutPropertyCarParkingSpace>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_about_property_car_parking_space";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractAboutPropertyCarParkingSpaceV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            // CarParkingSpaceRecord must be non-null, since the next method dereferences it before
            // any helper runs.
            FillCarParkingSpaceRecordAboutProperty(objectGuid, objectValues, XmlData.CarParkingSpaceRecord);
        }

        private void FillCarParkingSpaceRecordAboutProperty(Guid objectGuid, Dictionary<string, object> objectValues, CarParkingSpaceRecordAboutProperty property)
        {
            FillBaseObjectRecord(objectGuid, objectValues, property);
            FillObjectCommonData(objectValues, property.Object);
            FillArea(objectValues, property.Params);
            // The address comes from the AddressRoom member. FillAddressLocationCarParkingSpace
            // adds nothing when that member is null.
            FillAddressLocationCarParkingSpace(objectValues, property.AddressRoom);
        }

        #endregion
    }
}
