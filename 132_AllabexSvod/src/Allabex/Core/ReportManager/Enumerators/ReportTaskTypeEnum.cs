namespace Allabex.Core.ReportManager.Enumerators
{
    /// <summary>
    /// Step of a report task the report manager is asked to do: the client-side preparation, the build
    /// of the document, the print (only, or to PDF).
    /// </summary>
    public enum ReportTaskTypeEnum
    {
        Client = 0,
        Builder = 1,
        Print = 2,
        PrintOnly = 3,
        PrintPdf = 4
    }
}
