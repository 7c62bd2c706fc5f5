namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm
{
    /// <summary>
    /// What the analysis of a saved form covers: the whole report, a table, a row or a cell of a table,
    /// or the search of the error of the row picked in the task list.
    /// </summary>
    public enum ReportAnalyzeMode
    {
        Analyze = 0,
        Report,
        Table,
        Row,
        TableRow,
        TableCell,
        FindErrorBySelectedRow
    }
}
