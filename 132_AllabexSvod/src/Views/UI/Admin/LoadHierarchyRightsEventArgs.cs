namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// Data of the view's load hierarchy rights request.
    /// </summary>
    public class LoadHierarchyRightsEventArgs : EventArgs
    {
        public bool IsFormRights { get; set; }

        public int UserLink { get; set; }

        public int LinkForm { get; set; }

        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        public string Code { get; set; }
    }
}
