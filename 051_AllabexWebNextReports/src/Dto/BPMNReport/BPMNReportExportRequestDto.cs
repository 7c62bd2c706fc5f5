/*
 * Request body for exporting a BPMN report: object code, report name and period, a Base64 PNG
 * image, tabular data and a column mapping.
 */
using Allabex.Core.Data;
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto.BPMNReport
{
    public class BPMNReportExportRequestDto
    {
        public string objCode { get; set; }
        public string reportName { get; set; }
        public string reportPeriod { get; set; }
        public string pngBase64 { get; set; }
        public RelationalOutcome excelData { get; set; }
        public Dictionary<string, string> columns { get; set; }
    }
}
