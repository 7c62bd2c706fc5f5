namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// Data of the view's select attribute diction request.
    /// </summary>
    public class SelectAttributeDictionEventArgs : EventArgs
    {
        public string ColKey { get; set; }

        public object Data { get; set; }

        public int ListIndex { get; set; }

        public int FormLink { get; set; }

        public Allabex.Svod.DomainObjects.Items.BudgetHierarchyItem BudgetHierarchyItem { get; set; }
    }
}
