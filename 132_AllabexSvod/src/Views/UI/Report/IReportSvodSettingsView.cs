using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// View of the report svod settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportSvodSettingsView : IView, ISelectedView
    {
        event ViewEventHandler<IReportSvodSettingsView, LoadSvodSettingsAdditionalData> LoadFormTables;
        event ViewEventHandler<IReportSvodSettingsView, LoadSvodSettingsAdditionalData> LoadSvodSettingsData;

        object AfterLoadFormTables(int formLink);
        object AfterLoadSvodSettings(int formLink);
    }
}
