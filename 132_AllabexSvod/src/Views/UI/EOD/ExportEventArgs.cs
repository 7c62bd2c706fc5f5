namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// Data of the view's export request.
    /// </summary>
    public class ExportEventArgs : EventArgs
    {
        public object ExportFormat { get; set; }

        public System.Collections.Generic.IEnumerable<System.Data.DataRow> SelectedRows { get; set; }
    }
}
