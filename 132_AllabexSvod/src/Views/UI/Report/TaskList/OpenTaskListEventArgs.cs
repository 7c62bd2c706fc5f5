namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// Data of the view's open task list request.
    /// </summary>
    public class OpenTaskListEventArgs : EventArgs
    {
        public Allabex.Svod.Views.ViewStates.ReportFilterViewState ViewState { get; set; }
    }
}
