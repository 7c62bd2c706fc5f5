using Allabex.Core.Views.Abstract.HostContainer;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's open report table request.
    /// </summary>
    public class OpenReportTableEventArgs : EventArgs
    {
        public IHostContainer HostContainer { get; set; }

        /// <summary>Table to open (null: the first).</summary>
        public int? TableLink { get; set; }

        /// <summary>The cell the table opens on (null: none).</summary>
        public Allabex.Svod.Utils.Structures.Report.SavedForm.ReportTableCell TableCell { get; set; }

        /// <summary>The group the table makes active (null: none).</summary>
        public Allabex.Svod.Utils.Structures.Report.SavedForm.ReportTableGroup NewActiveGroup { get; set; }
    }
}
