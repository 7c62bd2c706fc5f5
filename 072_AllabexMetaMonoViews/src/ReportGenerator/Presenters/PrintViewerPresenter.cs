namespace Allabex.Core.ReportGenerator.Presenters
{
    /// <summary>
    /// The presenter of the report generator's print viewer (a printed report shown on screen), registered by the Meta
    /// module at start; its view is not in the desktop client (065's report-manager views stay out).
    /// </summary>
    public class PrintViewerPresenter
    {
    }
}
