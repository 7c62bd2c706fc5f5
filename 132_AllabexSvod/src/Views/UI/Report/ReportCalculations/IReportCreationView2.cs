using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// View of the report creation 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportCreationView2 : IBaseSvodView, ISelectedView
    {
        event ViewEventHandler<IReportCreationView2, ReportCreationLoadDataEventArgs2> LoadFormTables;
        event ViewEventHandler<IReportCreationView2, ReportCreationLoadDataEventArgs2> LoadFormTablesAndAttributes;
        event ViewEventHandler<IReportCreationView2, SelectAttributeDictionEventArgs2> SelectAttributeDiction;

        void AfterLoadFormTables(string formGuid);
        void AfterLoadFormTablesAndAttributes(string activeFormGuid);
    }
}
