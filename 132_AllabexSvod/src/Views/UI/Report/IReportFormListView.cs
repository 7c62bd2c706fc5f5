using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// View of the report form list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportFormListView : IView
    {
        event ViewEventHandler<IReportFormListView, ViewEventArgs> ClearCache;
        event ViewEventHandler<IReportFormListView, CopyReportFormEventArgs> CopyReportForm;
        event ViewEventHandler<IReportFormListView, NewExcelReportFormEventArgs> NewExcelReportForm;
        event ViewEventHandler<IReportFormListView, NewReportFormEventArgs> NewReportForm;
        event ViewEventHandler<IReportFormListView, OpenInsideKSEventArgs> OpenInsideKS;
        event ViewEventHandler<IReportFormListView, OpenOutsideKSEventArgs> OpenOutsideKS;
        event ViewEventHandler<IReportFormListView, OpenReportFormEventArgs> OpenReportForm;
    }
}
