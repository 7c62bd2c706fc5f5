namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// Data of the view's import request.
    /// </summary>
    public class ImportEventArgs : EventArgs
    {
        public object SelectedRows { get; set; }

        public object ExtData { get; set; }
    }
}
