using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD.Skif
{
    /// <summary>
    /// View of the skif export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISkifExportView : IBaseSvodView, IShowProtocol
    {
        event ViewEventHandler<ISkifExportView, SkifExportReportsEventArgs> ExportReports;
        event ViewEventHandler<ISkifExportView, ViewEventArgs> LoadReports;

        void AfterLoadReports();
    }
}
