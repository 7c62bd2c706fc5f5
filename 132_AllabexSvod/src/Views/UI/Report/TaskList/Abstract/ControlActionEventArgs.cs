namespace Allabex.Svod.Views.UI.Report.TaskList.Abstract
{
    /// <summary>
    /// Data of the view's control action request.
    /// </summary>
    public class ControlActionEventArgs : EventArgs
    {
    }
}
