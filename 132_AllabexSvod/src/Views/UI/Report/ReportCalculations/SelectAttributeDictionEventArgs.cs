namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// Data of the view's select attribute diction request.
    /// </summary>
    public class SelectAttributeDictionEventArgs : EventArgs
    {
        public object ColKey { get; set; }

        public object Data { get; set; }

        public object ListIndex { get; set; }

        public object FormLink { get; set; }

        public object BudgetHierarchyItem { get; set; }
    }
}
