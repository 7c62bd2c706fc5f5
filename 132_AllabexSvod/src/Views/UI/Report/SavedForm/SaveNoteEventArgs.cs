namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's save note request.
    /// </summary>
    public class SaveNoteEventArgs : EventArgs
    {
        public string Note { get; set; }
    }
}
