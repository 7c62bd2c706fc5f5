/*
 * Plain settable parameters for ReportController: object, document, query, report and variant
 * codes or links, flags for saving to reports and PRIM, the viewer, file and document names, and
 * the task identifier.
 */
using System;
using Allabex.Reports.Core.Enums;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Базовые параметры для параметризации конструктора ReportController
    /// </summary>
    public class ReportBaseParametersDto
    {
        public string ObjectCode { get; set; }
        public bool IsSavedReport { get; set; }
        public bool IsSavePrim { get; set; }
        public Viewer Viewer { get; set; }
        public int? SvodReportLink { get; set; }
        public int? VariantLink { get; set; }
        public string DocumentCode { get; set; }
        public string SqueryCode { get; set; }
        public string ReportCode { get; set; }
        public string VariantName { get; set; }
        public string FileName { get; set; }
        public string DocumentName { get; set; }
        public Guid TaskId { get; set; }
    }
}
