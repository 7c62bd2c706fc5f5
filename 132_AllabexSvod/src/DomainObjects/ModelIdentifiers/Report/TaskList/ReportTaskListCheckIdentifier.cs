namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList
{
    /// <summary>
    /// The identifier of the list of the documents for check: a report task list and from where it
    /// was opened.
    /// </summary>
    public class ReportTaskListCheckIdentifier : ReportTaskListIdentifier
    {
        public ReportTaskListCheckOpenMode CheckOpenMode { get; set; }
    }
}
