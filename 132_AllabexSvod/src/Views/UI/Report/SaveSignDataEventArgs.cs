namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's save sign data request.
    /// </summary>
    public class SaveSignDataEventArgs : EventArgs
    {
        public object Data { get; set; }

        public object SignDataObject { get; set; }
    }
}
