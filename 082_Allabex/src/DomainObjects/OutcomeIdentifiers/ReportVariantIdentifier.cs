using System;

namespace Allabex.Reports.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A variant of a report: the report's object code and link, the variant's link, and whether the
    /// report is a layout (maket).
    /// </summary>
    [Serializable]
    public class ReportVariantIdentifier
    {
        public string ObjectCode { get; set; }

        public int LinkReport { get; set; }

        public int LinkVariant { get; set; }

        public bool IsMaket { get; set; }
    }
}
