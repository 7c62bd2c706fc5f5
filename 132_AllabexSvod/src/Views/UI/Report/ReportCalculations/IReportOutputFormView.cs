using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// View of the report output form screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportOutputFormView : IView
    {
        event ViewEventHandler<IReportOutputFormView, ViewEventArgs> ColumnsSelect;
        event ViewEventHandler<IReportOutputFormView, ViewEventArgs> FilterSelect;
        event ViewEventHandler<IReportOutputFormView, GetResultEventArgs> GetResult;
        event ViewEventHandler<IReportOutputFormView, ViewEventArgs> PeriodSelect;

        object ShowColumnsSelect(DataTable columnsTable);
        object ShowFilterSelect(DataTable filterTable);
        object ShowPeriodSelect(DataTable periodsTable);
        void ShowResult();
        void ShowResult(DataSet resultData);
    }
}
