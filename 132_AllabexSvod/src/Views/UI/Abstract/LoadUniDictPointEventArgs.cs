namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's load uni dict point request.
    /// </summary>
    public class LoadUniDictPointEventArgs : EventArgs
    {
        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        public object OutcomeInfo { get; set; }
    }
}
