namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// Data of the view's get files for delete request.
    /// </summary>
    public class GetFilesForDeleteEventArgs : EventArgs
    {
        public string Path { get; set; }
    }
}
