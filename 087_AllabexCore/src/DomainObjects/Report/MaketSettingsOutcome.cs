using System;
using System.Data;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// The layout (maket) settings of a report: its saved variants of search settings (name and
    /// settings of each).
    /// </summary>
    [Serializable]
    public class MaketSettingsOutcome : IOutcome
    {
        public string ReportCode { get; set; }

        public DataTable Variants { get; set; }

        /// <summary>
        /// The user's variant of the layout: its settings and the other databases it takes data from.
        /// </summary>
        public ReportObjectUser ReportObjectUser { get; set; }

        /// <summary>
        /// The report's structure as its layout is designed on; null when only the user's part was loaded.
        /// </summary>
        public ReportObjectStruct ReportObjectStruct { get; set; }
    }
}
