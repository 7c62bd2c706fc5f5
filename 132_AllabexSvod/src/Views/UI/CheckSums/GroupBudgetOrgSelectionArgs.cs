namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's group budget org selection request.
    /// </summary>
    public class GroupBudgetOrgSelectionArgs : EventArgs
    {
        public bool OnlyBudgets { get; set; }

        public System.Data.DataSet Data { get; set; }
    }
}
