namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's set table group request.
    /// </summary>
    public class SetTableGroupEventArgs : EventArgs
    {
        public int GroupDictionLink { get; set; }
    }
}
