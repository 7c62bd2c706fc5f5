using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the report table analysis screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportTableAnalysisView : IBaseDictionaryView
    {
    }
}
