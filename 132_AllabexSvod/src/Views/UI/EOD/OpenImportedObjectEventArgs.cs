namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// Data of the view's open imported object request.
    /// </summary>
    public class OpenImportedObjectEventArgs : EventArgs
    {
        public int ObjectLink { get; set; }

        public string Text { get; set; }
    }
}
