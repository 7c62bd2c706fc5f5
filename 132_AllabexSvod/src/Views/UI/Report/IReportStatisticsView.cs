using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// View of the report statistics screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportStatisticsView : IView
    {
        event ViewEventHandler<IReportStatisticsView, ViewEventArgs> About;
        event ViewEventHandler<IReportStatisticsView, ViewEventArgs> ReloadStatistics;
        event ViewEventHandler<IReportStatisticsView, ViewEventArgs> UpdateStatistics;

        System.Data.DataTable ChartData { get; }
        bool OrganizationDetalize { get; }
        StatMode StatMode { get; }

        void AfterUpdateStatistics();
    }
}
