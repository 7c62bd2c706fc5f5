namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's activate navigation node request.
    /// </summary>
    public class ActivateNavigationNodeEventArgs : EventArgs
    {
        public int NodeLink { get; set; }
    }
}
