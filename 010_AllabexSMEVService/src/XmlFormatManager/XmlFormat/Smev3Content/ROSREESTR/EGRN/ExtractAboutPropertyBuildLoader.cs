/*
 * Flattens the building record of an extract_about_property_build document into objectValues by
 * running shared fill helpers in a fixed order: base record data tied to objectGuid, common object
 * data, building parameters, then address and location.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyBuildV02;

    /// <inheritdoc />
    public class ExtractAboutPropertyBuildLoader : ExtractBuildLoader<ExtractAboutPropertyBuild>
    {
        #region Properties

        protected override string RootElementName => "extract_about_property_build";

        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractAboutPropertyBuildV02;

        #endregion

        #region Methods

        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            // BuildRecord must be present, because the next method reads its members directly
            // without a null check.
            FillBuildRecordAboutProperty(objectGuid, objectValues, XmlData.BuildRecord);
        }

        private void FillBuildRecordAboutProperty(Guid objectGuid, Dictionary<string, object> objectValues, BuildRecordAboutProperty property)
        {
            // The helpers add keys with Dictionary.Add, so no two of them may write the same key
            // for one object, or Add throws ArgumentException.
            FillBaseObjectRecord(objectGuid, objectValues, property);
            FillObjectCommonData(objectValues, property.Object);
            FillParamsBuild(objectValues, property.Params);
            FillAddressLocationBuild(objectValues, property.AddressLocation);
        }


        #endregion
    }
}
