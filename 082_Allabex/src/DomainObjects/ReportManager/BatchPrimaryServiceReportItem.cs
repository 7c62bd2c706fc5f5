using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Files of a batch of built reports signed with one certificate.
    /// </summary>
    [Serializable]
    public class BatchPrimaryServiceReportItem
    {
        public PrimarySignParams Params { get; set; }

        public List<PrimaryServiceReportArguments> Items { get; set; }
    }
}
