/*
 * Maps the property complex record of an extract_about_property_property_complex document into
 * objectValues. It hands objectGuid and XmlData.PropertyComplexRecord unchanged to the inherited
 * FillPropertyComplexRecordParams.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System;
    using System.Collections.Generic;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyPropertyComplexV02;

    /// <inheritdoc />
    public class ExtractAboutPropertyPropertyComplexLoader : ExtractComplexLoader<ExtractAboutPropertyPropertyComplex>
    {
        #region Properties

        /// <inheritdoc />
        protected override string RootElementName => "extract_about_property_property_complex";

        /// <inheritdoc />
        protected override EgrnInfoLoader.EgrnExtractType ExtractType => EgrnInfoLoader.EgrnExtractType.ExtractAboutPropertyPropertyComplexV02;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
        {
            // This loader adds no steps of its own, so null handling and the keys written depend
            // entirely on the shared helper.
            FillPropertyComplexRecordParams(objectGuid, objectValues, XmlData.PropertyComplexRecord);
        }

        #endregion
    }
}
