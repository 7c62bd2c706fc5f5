using System;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// What the print templates of an object are looked up by: the object, a template file named
    /// outright, and the report (variant, query, settings XML) printed.
    /// </summary>
    [Serializable]
    public class ShablonNameArgs
    {
        /// <summary>
        /// Code of the object (document, report, list) printed.
        /// </summary>
        public string ObjCode { get; set; }

        /// <summary>
        /// File name of the template to print with; when set, it is the only template used.
        /// </summary>
        public string Shablon { get; set; }

        /// <summary>
        /// Title of the document printed.
        /// </summary>
        public string Title { get; set; }

        public bool IsReport { get; set; }

        public int? ReportVariantLink { get; set; }

        public string SqueryCode { get; set; }

        public string ReportXml { get; set; }

        public bool UseReportXml { get; set; }

        public int? SvodReportLink { get; set; }

        public int UserId { get; set; }

        /// <summary>
        /// Whether only the template is made, without the data.
        /// </summary>
        public bool CreateTemplateOnly { get; set; }
    }
}
