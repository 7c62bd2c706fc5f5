namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// The mode the report navigation (and the report lists it opens) works in: which list the navigation drives.
    /// </summary>
    public enum ReportNavigationMode
    {
        /// <summary>The navigation opened with no mode of its own (the menu's report tree): it opens the list of the reports of the chosen periods (tasks).</summary>
        Default,
        CurrentPeriod,
        TaskList,
        Statistics,
        Periods,
        Forms,
        SingleForm,
        Assignment,
        Selection,
        SelectPeriod,
        SelectForm,
        Compare,
        VersionCompare,
        EArc,
        DocumentsForCheck,
        ReportJournal,
        ReportAll,
        ReportPeriodic,
        ReportPeriodicLostPrevious,
        // Other names of the modes above, as the callers name them: the list of the reports (Task) as the lists find their
        // navigation (Default), and its budget hierarchy as a cell's link to an organisation finds it (Hierarchy); the statistics'
        // navigation as the statistics find it (Navigation); the head's view of the selections.
        Task = Default,
        Hierarchy = Default,
        Navigation = Statistics,
        OpenBossView = Selection,
        COMPARE = Compare,
        SvodEarcList = EArc,
        CollectReportState = Statistics
    }
}
