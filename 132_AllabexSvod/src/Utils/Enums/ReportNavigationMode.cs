namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// The mode the report navigation (and the report lists it opens) works in: which list the navigation drives.
    /// </summary>
    public enum ReportNavigationMode
    {
        Default,
        CurrentPeriod,
        Navigation,
        TaskList,
        Statistics,
        Periods,
        Forms,
        SingleForm,
        Assignment,
        Hierarchy,
        Selection,
        SelectPeriod,
        SelectForm,
        Compare,
        VersionCompare,
        EArc,
        DocumentsForCheck,
        OpenBossView,
        ReportJournal,
        ReportAll,
        ReportPeriodic,
        ReportPeriodicLostPrevious,
        /// <summary>The navigation opens the list of the reports of the chosen periods (tasks).</summary>
        Task,
        // Other names of the modes above, as the callers name them.
        COMPARE = Compare,
        SvodEarcList = EArc,
        CollectReportState = Statistics
    }
}
