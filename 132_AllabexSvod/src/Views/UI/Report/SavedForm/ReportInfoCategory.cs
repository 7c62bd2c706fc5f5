namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Which information about a report the view asks for.
    /// </summary>
    public enum ReportInfoCategory
    {
        /// <summary>The summary of the report.</summary>
        Summary,
        /// <summary>The system information of the report.</summary>
        System,
        /// <summary>The statistics of the report.</summary>
        Statistics
    }
}
