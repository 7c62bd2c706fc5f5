using System;

namespace Allabex.Reports.DomainObjects.ReportGenerator
{
    /// <summary>
    /// Formats and viewers a print template offers, handed to the web client as they are: the print
    /// settings the template keeps (its &lt;Format&gt;, &lt;Viewer&gt;, ... tags).
    /// </summary>
    [Serializable]
    public class ReportFormatViewer
    {
        public int Format { get; set; }

        public int Viewer { get; set; }

        public string Caption { get; set; }

        public string FileName { get; set; }

        /// <summary>Whether the report is attached to the primary document.</summary>
        public bool ReportForPrim { get; set; }

        public int PortraitLimit { get; set; }

        public int A3Limit { get; set; }
    }
}
