namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// Data of the view's outcome closing request.
    /// </summary>
    public class OutcomeClosingEventArgs : EventArgs
    {
    }
}
