using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies a report (by its code) and the business period it is made for.
    /// </summary>
    [Serializable]
    public class ReportIdentifier : IOutcomeIdentifier
    {
        public string ReportCode { get; set; }

        public BusinessPeriodOutcome BusinessPeriod { get; set; }

        /// <summary>
        /// Code of the report object (query or layout) opened.
        /// </summary>
        public string ObjectCode { get; set; }

        /// <summary>
        /// User the report's settings are loaded for.
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// Class of the report's document (e.g. SQUERY_FILTER_CLASS for a search filter).
        /// </summary>
        public string BaseDocumentClass { get; set; }

        public string ToolbarCode { get; set; }

        /// <summary>
        /// Whether the report is opened from the navigator.
        /// </summary>
        public bool FromNavigator { get; set; }

        /// <summary>
        /// Whether the report is a layout (maket) kept as XML.
        /// </summary>
        public bool IsXMLReport { get; set; }

        /// <summary>
        /// The code the report was opened with (its object code when it is loaded).
        /// </summary>
        public string InitCode { get; set; }
    }
}
