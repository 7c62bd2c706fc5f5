/*
 * Flattens the construction record of an extract_about_property_construction document into
 * objectValues. Inherited helpers run in order: base record data tied to objectGuid, common object
 * data, the construction parameters through FillParamsConstructionAll, then address and location.
 * The overridden root element name and extract type select this document.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyConstructionV02;

    /// <inheritdoc />
    public class ExtractAboutPropertyConstructionLoader : ExtractConstructionLoader<ExtractAboutPropertyConstruction>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_about_property_construction";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractAboutPropertyConstructionV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            // ConstructionRecord must be non-null, because the next method reads its Object,
            // Params and AddressLocation members directly.
            FillConstructionRecordAboutProperty(objectGuid, objectValues, XmlData.ConstructionRecord);
        }

        private void FillConstructionRecordAboutProperty(Guid objectGuid, Dictionary<string, object> objectValues, ConstructionRecordAboutProperty property)
        {
            FillBaseObjectRecord(objectGuid, objectValues, property);
            FillObjectCommonData(objectValues, property.Object);
            // Params and AddressLocation are passed on as they are, so any null handling for them
            // lies in the called helpers.
            FillParamsConstructionAll(objectValues, property.Params);
            FillAddressLocationConstruction(objectValues, property.AddressLocation);
        }

        #endregion
    }
}
