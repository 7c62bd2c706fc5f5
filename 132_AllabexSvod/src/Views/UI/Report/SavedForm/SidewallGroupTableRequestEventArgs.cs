namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's sidewall group table request request.
    /// </summary>
    public class SidewallGroupTableRequestEventArgs : EventArgs
    {
        public object SidewallGroupTable { get; set; }
    }
}
