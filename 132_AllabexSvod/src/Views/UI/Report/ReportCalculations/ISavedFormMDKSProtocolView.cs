using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// View of the saved form MDKS protocol screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormMDKSProtocolView : IBaseDictionaryView
    {
        void SetHtmlDataSource();
    }
}
