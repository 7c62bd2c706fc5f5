namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// What a report book was made for, as it carries it (JSON): the document, its object, the report and
    /// variant, and the note given to its files.
    /// </summary>
    public class ReportBaseParams
    {
        public string DocumentCode { get; set; }
        public string DocumentLink { get; set; }
        public string DocumentName { get; set; }
        public string OriginalCode { get; set; }
        public string ObjectCode { get; set; }
        public int? VariantLink { get; set; }
        public string VariantName { get; set; }
        public string ReportCode { get; set; }
        public int? SvodReportLink { get; set; }
        public int? ReportLink { get; set; }
        public string DateInfo { get; set; }
        public string Note { get; set; }
        public string BookNote { get; set; }
    }
}
