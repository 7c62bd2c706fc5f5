namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// What the report statistics screen counts: the reports by organizations and statuses, by control
    /// sums check status, by operations, by dates, and the done reports.
    /// </summary>
    public enum StatMode
    {
        OrganizationsStat,
        KSStatus,
        Operations,
        Dates,
        DoneStat
    }
}
