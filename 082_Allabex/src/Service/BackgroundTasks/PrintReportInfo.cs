/*
 * Holds, as plain settable properties with no logic of their own, which report a background print
 * task builds, along with its settings XML, summary link and parameter dictionary.
 */
using Allabex.Core.Collections;

namespace Allabex.Reports.Service.BackgroundTasks
{
    /// <summary>
    /// Report a print task builds.
    /// </summary>
    public class PrintReportInfo
    {
        public int? ReportLink { get; set; }

        public string ReportXml { get; set; }

        public bool UseReportXml { get; set; }

        public int? SvodReportLink { get; set; }

        public string NastrReportPath { get; set; }

        public SerializableStringDictionary ExecSqueryParams { get; set; }
    }
}
