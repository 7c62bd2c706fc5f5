namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's delete group request.
    /// </summary>
    public class DeleteGroupEventArgs : EventArgs
    {
        public int GroupLink { get; set; }
    }
}
