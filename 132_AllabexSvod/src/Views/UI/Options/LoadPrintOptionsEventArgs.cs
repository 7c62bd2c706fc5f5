namespace Allabex.Svod.Views.UI.Options
{
    /// <summary>
    /// Data of the view's load print options request.
    /// </summary>
    public class LoadPrintOptionsEventArgs : EventArgs
    {
        public int PrintFormLink { get; set; }
    }
}
