using System.Data;

namespace Allabex.Svod.Views.Events.Report
{
    /// <summary>
    /// Data of the view's load statuses rights request.
    /// </summary>
    public class LoadStatusesRightsEventArgs : EventArgs
    {
        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        public DataTable Rights { get; set; }
    }
}
