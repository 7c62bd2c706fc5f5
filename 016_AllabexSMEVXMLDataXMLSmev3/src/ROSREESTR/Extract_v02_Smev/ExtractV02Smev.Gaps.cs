using System.Collections.Generic;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    // The typed extract and record interfaces that the ExtractAboutProperty/ExtractBaseParams
    // and BaseObjectRecord* classes implement (missing from the generated set).
    public partial class ExtractV02Smev
    {
        /// <summary>
        /// Pins the right-record arguments to the RightRecordsAboutProperty pair. It keeps the
        /// three restriction arguments open under a constraint chain: restriction records hold
        /// restriction records, which hold encumbrance data.
        /// </summary>
        public interface IExtractAboutProperty<TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            : IBaseExtract<TCommonTypesObjectsV02.RightRecordsAboutProperty, TCommonTypesObjectsV02.RightRecordsAboutProperty_RightRecord, TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecordsBaseParams : IBaseRestrictRecords<TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecord : IBaseRestrictRecord<TRestrictionsEncumbrancesData>
            where TRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
        }

        /// <summary>
        /// Mirrors IExtractAboutProperty with the RightRecordsBaseParams pair, so the two extract
        /// kinds differ only in their right-record types.
        /// </summary>
        public interface IExtractBaseParams<TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            : IBaseExtract<TCommonTypesObjectsV02.RightRecordsBaseParams, TCommonTypesObjectsV02.RightRecordsBaseParams_RightRecord, TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecordsBaseParams : IBaseRestrictRecords<TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecord : IBaseRestrictRecord<TRestrictionsEncumbrancesData>
            where TRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
        }

        /// <summary>
        /// Adds no members over IBaseObjectRecord. It and IBaseObjectRecordAboutProperty only give
        /// the two record kinds distinct types under the same ICadLinks constraint.
        /// </summary>
        public interface IBaseObjectRecordBaseParams<TCadLinks> : IBaseObjectRecord<TCadLinks>
            where TCadLinks : TCommonTypesObjectsV02.ICadLinks
        {
        }

        public interface IBaseObjectRecordAboutProperty<TCadLinks> : IBaseObjectRecord<TCadLinks>
            where TCadLinks : TCommonTypesObjectsV02.ICadLinks
        {
        }
    }
}
