using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the export reports to web screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IExportReportsToWebView : IView
    {
        event ViewEventHandler<IExportReportsToWebView, ViewEventArgs> ExportReports;

        void AfterExport();
        void BeforeExport();
    }
}
