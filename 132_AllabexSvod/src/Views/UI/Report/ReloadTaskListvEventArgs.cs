namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's reload task listv request.
    /// </summary>
    public class ReloadTaskListvEventArgs : EventArgs
    {
    }
}
