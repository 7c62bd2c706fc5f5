using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// A field a report is detailed by, with the values (links and names) chosen for it.
    /// </summary>
    [Serializable]
    public class ReportTree
    {
        public string Code { get; set; }

        public string Title { get; set; }

        public List<string> ListLinks { get; set; }

        public List<string> ListNames { get; set; }
    }
}
