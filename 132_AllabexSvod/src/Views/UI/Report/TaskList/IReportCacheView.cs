namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the report cache screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportCacheView : IReportTaskListView
    {
    }
}
