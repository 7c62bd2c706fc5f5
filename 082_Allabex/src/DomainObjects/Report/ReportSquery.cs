using System;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// A query of a report the user may check to have it run.
    /// </summary>
    [Serializable]
    public class ReportSquery
    {
        public string Key { get; set; }

        public string Title { get; set; }

        public bool Check { get; set; }
    }
}
