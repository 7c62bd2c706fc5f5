namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// Form of the protocol of a control sums check: a report, a short information, an html table or
    /// a full html page, a printed document, the marks of the task list.
    /// </summary>
    public enum KSProtocolType
    {
        Report = 0,
        Info,
        HtmlTable,
        FullHtml,
        Pd,
        TaskList
    }
}
