/*
 * Flattens the construction record of an extract_base_params_construction document into
 * objectValues. Inherited helpers run in order: base record data tied to objectGuid, common object
 * data, construction parameters, then address and location.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsConstructionV02;

    /// <inheritdoc />
    public class ExtractBaseParamsConstructionLoader : ExtractConstructionLoader<ExtractBaseParamsConstruction>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_base_params_construction";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractBaseParamsConstructionV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            // ConstructionRecord must be non-null, since the next method reads its members without
            // a check.
            FillConstructionRecordBaseParams(objectGuid, objectValues, XmlData.ConstructionRecord);
        }

        private void FillConstructionRecordBaseParams(Guid objectGuid, Dictionary<string, object> objectValues, ConstructionRecordBaseParams baseParams)
        {
            FillBaseObjectRecord(objectGuid, objectValues, baseParams);
            FillObjectCommonData(objectValues, baseParams.Object);
            // FillParamsConstructionAll returns at once on null Params. Otherwise it adds floors,
            // underground_floors, purpose and name, then the permitted uses.
            FillParamsConstructionAll(objectValues, baseParams.Params);
            FillAddressLocationConstruction(objectValues, baseParams.AddressLocation);
        }

        #endregion
    }
}
