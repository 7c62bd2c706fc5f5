namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's sidewall request request.
    /// </summary>
    public class SidewallRequestEventArgs : EventArgs
    {
        public object Sidewall { get; set; }
    }
}
