/*
 * Flattens the building record of an extract_base_params_build document into objectValues. It uses
 * the same helper order as the about-property building loader: base record data tied to
 * objectGuid, common object data, building parameters, then address and location.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsBuildV02;

    /// <inheritdoc />
    public class ExtractBaseParamsBuildLoader : ExtractBuildLoader<ExtractBaseParamsBuild>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_base_params_build";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractBaseParamsBuildV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            // BuildRecord must be non-null, as its members are read directly in the next method.
            FillBuildRecordBaseParams(objectGuid, objectValues, XmlData.BuildRecord);
        }

        private void FillBuildRecordBaseParams(Guid objectGuid, Dictionary<string, object> objectValues, BuildRecordBaseParams baseParams)
        {
            FillBaseObjectRecord(objectGuid, objectValues, baseParams);
            FillObjectCommonData(objectValues, baseParams.Object);
            // FillParamsBuild and FillAddressLocationBuild each return without adding any key when
            // given null, so these parts of the record may be absent.
            FillParamsBuild(objectValues, baseParams.Params);
            FillAddressLocationBuild(objectValues, baseParams.AddressLocation);
        }

        #endregion
    }
}
