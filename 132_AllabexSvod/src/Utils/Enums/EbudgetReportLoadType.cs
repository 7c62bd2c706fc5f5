namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How the reports are loaded from the Electronic Budget: on the user's demand (the new versions of the
    /// reports checked), by the scheduled job, or only the links of the reports' versions.
    /// </summary>
    public enum EbudgetReportLoadType
    {
        Sync,
        Auto,
        LinkOnly
    }
}
