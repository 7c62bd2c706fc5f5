using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// View of the report create and autofill screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportCreateAndAutofillView : IBaseDictionaryView
    {
    }
}
