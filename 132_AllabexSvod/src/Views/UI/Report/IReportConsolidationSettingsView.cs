using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// View of the report consolidation settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportConsolidationSettingsView : IView
    {
    }
}
