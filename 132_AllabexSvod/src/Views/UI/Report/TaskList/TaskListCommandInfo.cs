namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// A command of the report list's view as the view shows it (e.g. the creation of reports): its title.
    /// </summary>
    public class TaskListCommandInfo
    {
        public string Title { get; set; }
    }
}
