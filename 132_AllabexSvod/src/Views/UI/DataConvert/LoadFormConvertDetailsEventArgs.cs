namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// Data of the view's load form convert details request.
    /// </summary>
    public class LoadFormConvertDetailsEventArgs : EventArgs
    {
        public int FormLink { get; set; }
    }
}
