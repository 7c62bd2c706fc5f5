using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Reports.DomainObjects.ReportManager.Enums;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// Everything a print task is started with: the kind of print, the data source, the print outcome
    /// and the data, documents and switches of the print.
    /// </summary>
    [Serializable]
    public class PrintServiceParam
    {
        public PrintServiceParam(PrintTypeEnum printType, DataSource dataSource)
        {
            PrintType = printType;
            DataSource = dataSource;
        }

        public PrintTypeEnum PrintType { get; set; }

        public DataSource DataSource { get; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public PrintOutcome PrintOutcome { get; set; }

        public ReportOutcome ReportOutcome { get; set; }

        public SerializableStringDictionary Dictionary { get; set; }

        public Allabex.Core.DomainObjects.BusinessPeriodOutcome BusinessPeriod { get; set; }

        public PrintServiceListParam ListParam { get; set; }

        public List<PrintMultiDataParam> MultiDataParams { get; set; }

        public SerializableStringDictionary ClientParams { get; set; }

        /// <summary>
        /// Data printed, one data set per document.
        /// </summary>
        public List<DataSet> Data { get; set; }

        /// <summary>
        /// Link rows of the documents printed.
        /// </summary>
        public List<string[]> Links2 { get; set; }

        public List<string> DocLinks { get; set; }

        public int? SvodReportLink { get; set; }

        public SerializableStringDictionary ExecSqueryParams { get; set; }

        public bool IsTrace { get; set; }

        public bool IsLogging { get; set; }

        public bool IsDebugMode { get; set; }

        public bool NoLoadTemplate { get; set; }

        public bool NoUsePrintService { get; set; }

        public DocumentReportEnum.VariousDBMode VariousDBMode { get; set; }

        public PrintServiceFlags Flags { get; } = new PrintServiceFlags();

        public SerializableStringDictionary ReportsServiceSettings { get; set; }

        public string FeedbackReportFileName { get; set; }
    }
}
