using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// The structure of a report whose layout is designed (what a layout is made of); the callers read
    /// whether an outcome has one and the layout mode of its variant.
    /// </summary>
    [Serializable]
    public class ReportObjectStruct
    {
        /// <summary>
        /// The variant the structure is designed for (its layout mode).
        /// </summary>
        public ReportObjectVariant Variant { get; set; }
    }
}
