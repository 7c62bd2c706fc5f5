using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// How a batch of built reports is saved to the document storage: whether to sign them, with which
    /// certificate, and the analytic descriptions given to them.
    /// </summary>
    [Serializable]
    public class PrimaryServiceReportParams : PrimarySignParams
    {
        public bool? IsSign { get; set; }

        public List<string> AnaliticDescs { get; set; }
    }
}
