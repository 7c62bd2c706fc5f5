namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList
{
    /// <summary>
    /// From where the list of the documents for check is opened: the navigator's own task
    /// (Default) or the planner's task (Planner).
    /// </summary>
    public enum ReportTaskListCheckOpenMode
    {
        Default,
        Planner
    }
}
