using System.Threading;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// View of the report creation screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportCreationView : IBaseSvodView, ISelectedView
    {
        event ViewEventHandler<IReportCreationView, ReportCreationLoadDataEventArgs> LoadFormTables;
        event ViewEventHandler<IReportCreationView, ReportCreationLoadDataEventArgs> LoadFormTablesAndAttributes;
        event ViewEventHandler<IReportCreationView, SelectAttributeDictionEventArgs> SelectAttributeDiction;

        void AfterLoadFormTables(int formLink);
        void AfterLoadFormTablesAndAttributes(int formLink);
        System.Threading.Tasks.Task ShowModalAsync(CancellationToken cancellationToken);
    }
}
