namespace Allabex.Core.ReportGenerator.Presenters
{
    /// <summary>
    /// The presenter of the report generator's report manager (the report tasks of the user), registered by the Meta
    /// module at start; its view is not in the desktop client (065's report-manager views stay out).
    /// </summary>
    public class ReportManagerPresenter
    {
    }
}
