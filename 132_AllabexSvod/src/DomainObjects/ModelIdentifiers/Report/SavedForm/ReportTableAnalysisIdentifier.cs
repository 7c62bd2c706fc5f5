using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm
{
    /// <summary>
    /// What the analysis of a saved form runs on: the saved form, the table, the group, the row and the
    /// column (as far as <see cref="AnalyzeMode"/> goes) and whether the task list is refreshed after it.
    /// The identifier is its own analysis context.
    /// </summary>
    public class ReportTableAnalysisIdentifier : IOutcomeIdentifier
    {
        public ReportAnalyzeMode AnalyzeMode { get; set; }

        public int SavedFormLink { get; set; }

        public int? TableLink { get; set; }

        public int? GroupLink { get; set; }

        public string GroupCode { get; set; }

        public int? DictionRowLink { get; set; }

        public string DictionRowCode { get; set; }

        public int? ColumnLink { get; set; }

        /// <summary>Refresh the task list after the analysis (null: refresh).</summary>
        public bool? UpdateReportList { get; set; }

        /// <summary>What the analysis runs on (this identifier).</summary>
        public ReportTableAnalysisIdentifier AnalysisContext => this;
    }
}
