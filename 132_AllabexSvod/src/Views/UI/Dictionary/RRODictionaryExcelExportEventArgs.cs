namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// Data of the view's RRO dictionary excel export request.
    /// </summary>
    public class RRODictionaryExcelExportEventArgs : EventArgs
    {
        public object OutputStream { get; set; }
    }
}
