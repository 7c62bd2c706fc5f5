using System.Data;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's select report table cell request.
    /// </summary>
    public class SelectReportTableCellEventArgs : EventArgs
    {
        public string ColumnDescription { get; set; }

        public object RowIndex { get; set; }

        public DataTable GroupTable { get; set; }

        public object ReportTableCell { get; set; }

        public object HostContainer { get; set; }
    }
}
