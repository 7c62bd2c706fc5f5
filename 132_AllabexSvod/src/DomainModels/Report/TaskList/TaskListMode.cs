namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// For what the list of the reports is read.
    /// </summary>
    public enum TaskListMode
    {
        /// <summary>For the electronic document exchange (the batch export of the reports).</summary>
        EOD
    }
}
