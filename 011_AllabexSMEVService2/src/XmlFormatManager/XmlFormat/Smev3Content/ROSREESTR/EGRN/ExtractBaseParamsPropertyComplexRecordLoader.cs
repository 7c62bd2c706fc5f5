/*
 * Maps the property complex record of an extract_base_params_property_complex_record document into
 * objectValues. It passes objectGuid and XmlData.PropertyComplexRecord to the inherited
 * FillPropertyComplexRecordParams.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsPropertyComplexV02;

    /// <inheritdoc />
    public class ExtractBaseParamsPropertyComplexRecordLoader : ExtractComplexLoader<ExtractBaseParamsPropertyComplexRecord>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_base_params_property_complex_record";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractBaseParamsPropertyComplexV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            // All keys and null handling come from the shared helper, the same one the
            // about-property complex loader calls.
            FillPropertyComplexRecordParams(objectGuid, objectValues, XmlData.PropertyComplexRecord);
        }

        #endregion
    }
}
