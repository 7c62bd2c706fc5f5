using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// View of the report calculate by mask screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportCalculateByMaskView : IView
    {
        event ViewEventHandler<IReportCalculateByMaskView, CalculateEventArgs> Calculate;
    }
}
