namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's modify report table cell request.
    /// </summary>
    public class ModifyReportTableCellEventArgs : EventArgs
    {
        public int RowIndex { get; set; }

        public string ColumnKey { get; set; }

        public object GroupTable { get; set; }

        public object Value { get; set; }

        public object Dictionaries { get; set; }

        public object SidewallTable { get; set; }
    }
}
