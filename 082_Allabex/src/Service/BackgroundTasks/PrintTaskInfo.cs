using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Reports.Service.BackgroundTasks
{
    /// <summary>
    /// What a print task works on: its title, who handles its result, the documents, report, list and
    /// settings of the print and the data printed.
    /// </summary>
    public class PrintTaskInfo
    {
        public string Title { get; set; }

        /// <summary>
        /// Handler the service hands the finished result to.
        /// </summary>
        public string ResultHandler { get; set; }

        public PrintDocInfo PrintDocInfo { get; set; }

        public PrintReportInfo PrintReportInfo { get; set; }

        public PrintListInfo PrintListInfo { get; set; }

        public PrintSettingsInfo PrintSettingsInfo { get; set; }

        public ReportOutcome ReportOutcome { get; set; }

        public SerializableStringDictionary Dictionary { get; set; }

        public Allabex.Core.DomainObjects.BusinessPeriodOutcome BusinessPeriod { get; set; }

        public ReportTaskParameters ReportBaseParameters { get; set; }

        public ReportPrintParameters ReportPrintParameters { get; set; }

        public PrintServiceListParam ListParam { get; set; }

        public SerializableStringDictionary FileArchiveParams { get; set; }

        public List<PrintMultiDataParam> MultiDataParams { get; set; }

        public SerializableStringDictionary ClientParams { get; set; }

        public List<DataSet> Data { get; set; }
    }
}
