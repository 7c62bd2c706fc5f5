using System;
using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Arguments of a print task: base parameters, data parameters and, for a list print, the result
    /// files and protocol of the list.
    /// </summary>
    [Serializable]
    public class PrintTaskArguments
    {
        public ReportTaskParameters ReportBaseParameters { get; set; } = new ReportTaskParameters();

        public ReportPrintParameters ReportData { get; set; } = new ReportPrintParameters();

        public SerializableStringDictionary FileArchiveParams { get; set; }

        public bool IsPrintList { get; set; }

        public List<string> InputResultFiles { get; set; }

        public Protocol InputProtocol { get; set; } = new Protocol();
    }
}
