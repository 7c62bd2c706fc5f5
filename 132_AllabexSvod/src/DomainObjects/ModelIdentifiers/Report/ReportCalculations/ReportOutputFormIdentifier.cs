namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// The output forms of a report: the task (<see cref="TaskLink"/>) whose saved forms they are built over.
    /// </summary>
    public class ReportOutputFormIdentifier : FormIdentifierBase
    {
        public int TaskLink { get; set; }
    }
}
