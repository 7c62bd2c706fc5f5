namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// Data of the view's file select request.
    /// </summary>
    public class FileSelectEventArgs : EventArgs
    {
        public object Files { get; set; }
    }
}
