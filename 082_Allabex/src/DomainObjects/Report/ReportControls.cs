using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// Settings of a report opened for the user: the report, its active variant, the controls the
    /// user fills in, and the user its changes are saved for.
    /// </summary>
    [Serializable]
    public class ReportControls
    {
        /// <summary>
        /// Code of the report.
        /// </summary>
        public string Code { get; set; }

        public string Title { get; set; }

        public int Link { get; set; }

        public string ActiveVariant { get; set; }

        public string VariantCode { get; set; }

        /// <summary>
        /// User the changes are saved for; null or 0 means the user of the session.
        /// </summary>
        public int? SaveUser { get; set; }

        public List<ReportControl> ListCommonControls { get; set; } = new List<ReportControl>();

        public List<ReportControl> ListSystemControls { get; set; } = new List<ReportControl>();

        public List<ReportSquery> ListSquerys { get; set; } = new List<ReportSquery>();

        public List<ReportTree> ListTrees { get; set; } = new List<ReportTree>();
    }
}
