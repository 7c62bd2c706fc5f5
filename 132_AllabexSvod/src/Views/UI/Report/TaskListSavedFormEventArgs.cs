namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's task list saved form request.
    /// </summary>
    public class TaskListSavedFormEventArgs : EventArgs
    {
        public string OperationCode { get; set; }

        public object SavedFormLink { get; set; }

        public object SelectedTask { get; set; }
    }
}
