using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the report new task screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportNewTaskView : IView, ISelectedView
    {
        event ViewEventHandler<IReportNewTaskView, LoadSvodSettingsAdditionalData> LoadSvodSettingsData;

        object FrmOtchSelectStatus { get; }

        void AfterLoadSvodSettings(int formLink);
    }
}
