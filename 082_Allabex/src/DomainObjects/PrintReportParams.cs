using System;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// What the data of a report printed is loaded with: the print, the report and its settings, the
    /// business period, the user, the databases and further parameters (cParams: the parameters of
    /// the widget the report is shown in).
    /// </summary>
    [Serializable]
    public class PrintReportParams
    {
        public PrintOutcome PrintOutcome { get; set; }

        public ReportOutcome ReportOutcome { get; set; }

        public BusinessPeriodOutcome BusinessPeriod { get; set; }

        public int UserId { get; set; }

        public DocumentReportEnum.VariousDBMode VariousDBMode { get; set; }

        public SerializableStringDictionary Dictionary { get; set; }
    }
}
