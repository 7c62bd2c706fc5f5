namespace Allabex.Core.ReportGenerator.Models
{
    /// <summary>
    /// The model of <see cref="Presenters.PrintViewerPresenter"/>, registered by the Meta module at start.
    /// </summary>
    public class PrintViewerModel
    {
    }
}
