namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// Data of the view's delete files request.
    /// </summary>
    public class DeleteFilesEventArgs : EventArgs
    {
        public IEnumerable<string> Pathes { get; set; }
    }
}
