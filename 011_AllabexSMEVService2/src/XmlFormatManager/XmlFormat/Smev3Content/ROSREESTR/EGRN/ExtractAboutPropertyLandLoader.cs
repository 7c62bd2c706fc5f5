/*
 * Flattens the land record of an extract_about_property_land document into objectValues. It adds
 * base record data tied to objectGuid, then land object data with subtype, then area, category and
 * permitted use parameters, then address and relative position.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyLandV02;

    /// <inheritdoc />
    public class ExtractAboutPropertyLandLoader : ExtractLandLoader<ExtractAboutPropertyLand>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_about_property_land";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractAboutPropertyLandV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            FillLandRecordAboutProperty(objectGuid, objectValues, XmlData.LandRecord);
        }

        private void FillLandRecordAboutProperty(Guid objectGuid, Dictionary<string, object> objectValues, LandRecordAboutProperty property)
        {
            // Unlike the other record fillers, a missing LandRecord is allowed here. Nothing is
            // added and no helper runs.
            if (property == null)
                return;

            FillBaseObjectRecord(objectGuid, objectValues, property);
            FillObjectLand(objectValues, property.Object);
            FillParamsLandCategoryUses(objectValues, property.Params);
            FillAddressLocationLand(objectValues, property.AddressLocation);
        }

        #endregion
    }
}
