namespace Allabex.Core.ReportGenerator.Models
{
    /// <summary>
    /// The model of <see cref="Presenters.ReportManagerPresenter"/>, registered by the Meta module at start.
    /// </summary>
    public class ReportManagerModel
    {
    }
}
