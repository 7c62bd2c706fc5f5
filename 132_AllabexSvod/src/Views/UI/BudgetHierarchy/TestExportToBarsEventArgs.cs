namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's test export to bars request.
    /// </summary>
    public class TestExportToBarsEventArgs : EventArgs
    {
    }
}
