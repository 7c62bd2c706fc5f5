namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's save organization request.
    /// </summary>
    public class SaveOrganizationEventArgs : EventArgs
    {
        public object Rows { get; set; }

        public string Description { get; set; }
    }
}
