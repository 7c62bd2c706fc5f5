namespace Allabex.Reports.DomainObjects.ReportManager.Enums
{
    /// <summary>
    /// Kind of a report task: a print (the default), or a batch of documents built into separate
    /// files (e.g. for the file archive).
    /// </summary>
    public enum ReportTaskTypeEnum
    {
        Print,
        Batch
    }
}
