namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's set table sidewall request.
    /// </summary>
    public class SetTableSidewallEventArgs : EventArgs
    {
        public int SidewallDictionLink { get; set; }
    }
}
