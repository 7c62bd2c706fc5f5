namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// Data of the view's import request.
    /// </summary>
    public class ImportEventArgs : EventArgs
    {
        public System.Collections.Generic.IEnumerable<System.Data.DataRow> SelectedRows { get; set; }

        public object ExtData { get; set; }
    }
}
