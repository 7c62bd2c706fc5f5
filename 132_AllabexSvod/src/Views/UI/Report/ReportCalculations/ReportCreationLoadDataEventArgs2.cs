namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// Data of the view's report creation load data 2 request.
    /// </summary>
    public class ReportCreationLoadDataEventArgs2 : EventArgs
    {
        public string FormGuid { get; set; }

        public int BudgetLink { get; set; }

        public int OrgLink { get; set; }
    }
}
