using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// One variant of the layout (maket) search settings of a report: its name and its settings.
    /// </summary>
    [Serializable]
    public class ReportMaketObject
    {
        public string ReportCode { get; set; }

        public string VariantName { get; set; }

        /// <summary>
        /// The settings of the variant, as the client keeps them (JSON).
        /// </summary>
        public string Data { get; set; }
    }
}
