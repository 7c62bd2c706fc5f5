/*
 * Maps a base-params land extract, with root element extract_base_params_land, into a flat
 * key-value dictionary for one object GUID. LoadData hands the land record to
 * FillLandRecordBaseParams, which fills the shared base-record fields and then the land-specific
 * object, parameter and address fields from ExtractLandLoader.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsLandV02;

    /// <inheritdoc />
    public class ExtractBaseParamsLandLoader : ExtractLandLoader<ExtractBaseParamsLand>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_base_params_land";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractBaseParamsLandV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            FillLandRecordBaseParams(objectGuid, objectValues, XmlData.LandRecord);
        }

        private void FillLandRecordBaseParams(Guid objectGuid, Dictionary<string, object> objectValues, LandRecordBaseParams baseParams)
        {
            // A missing land record leaves the dictionary unchanged rather than throwing.
            if (baseParams == null)
                return;

            // Each step adds distinct keys to the same dictionary, and a repeated key throws
            // ArgumentException.
            FillBaseObjectRecord(objectGuid, objectValues, baseParams);
            // FillObjectLand casts the object to IObjectCommonData, so an object without that
            // interface throws InvalidCastException.
            FillObjectLand(objectValues, baseParams.Object);
            // The area is written in square metres, and a category with no type or a use with no
            // established permitted use adds no keys.
            FillParamsLandCategoryUses(objectValues, baseParams.Params);
            FillAddressLocationLand(objectValues, baseParams.AddressLocation);
        }

        #endregion
    }
}
