using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the report deadlines screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportDeadlinesView : IView
    {
        event ViewEventHandler<IReportDeadlinesView, LoadPrintReportDeadlinesEventArgs> LoadPrintReport;
        event ViewEventHandler<IReportDeadlinesView, PrintReportDeadlinesEventArgs> PrintReport;

        void AfterLoadReportDeadlines(DataSet ds);
        void AfterPrintReportDeadlines();
    }
}
