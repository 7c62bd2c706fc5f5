namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// Data of the view's select attribute diction 2 request.
    /// </summary>
    public class SelectAttributeDictionEventArgs2 : EventArgs
    {
        public string ColKey { get; set; }

        public string FormGuid { get; set; }

        public Allabex.Svod.DomainObjects.Items.BudgetHierarchyItem BudgetHierarchyItem { get; set; }

        public object Data { get; set; }

        public int ListIndex { get; set; }
    }
}
