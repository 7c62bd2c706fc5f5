namespace Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations
{
    /// <summary>
    /// Kind of a svod (the summing of the saved forms of the subordinate budgets into a saved form): the
    /// standard one, from the last reports, of one form, of heterogeneous forms, a consolidation, the svod
    /// purposed by the settings; the names the screens of different generations use each stand for
    /// their own kind.
    /// </summary>
    public enum ReportSvodType
    {
        None = 0,
        STANDART,
        Svod,
        LAST_REPORT,
        Last,
        SingleForm,
        SavedForm,
        Heterogeneous,
        Consolidation,
        Purposed,
        FrpChangeStutusRnr,
        NotPossible
    }
}
