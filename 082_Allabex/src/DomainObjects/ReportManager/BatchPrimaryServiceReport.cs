using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Built reports saved to the document storage, grouped by signing; IsSign tells they are to be
    /// signed.
    /// </summary>
    [Serializable]
    public class BatchPrimaryServiceReport
    {
        public bool? IsSign { get; set; }

        public List<BatchPrimaryServiceReportItem> List { get; set; }
    }
}
