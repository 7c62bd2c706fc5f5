using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// Settings view of the automatic task-report creation: it edits the settings object of its TaskSettingsViewState.
    /// </summary>
    public interface IAutoCreateTaskReportView : IView
    {
    }
}
