namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// Data of the view's initialize report navigation request.
    /// </summary>
    public class InitializeReportNavigationEventArgs : EventArgs
    {
        public bool LoadBudgetHistoryList { get; set; }

        public bool LoadBudgetTree { get; set; }

        public ReportNavigationProfileSettings ProfileSettings { get; set; }

        public bool LoadFormsTree { get; set; }
    }
}
