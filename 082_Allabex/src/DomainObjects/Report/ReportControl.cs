using System;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// A setting of a report the user fills in (a period, an account, a switch): its code, value and
    /// the source its values are chosen from.
    /// </summary>
    [Serializable]
    public class ReportControl
    {
        public string Code { get; set; }

        public string Value { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// Whether the user changed the value since the report was loaded; only changed values are
        /// saved.
        /// </summary>
        public bool IsChanged { get; set; }
    }
}
