using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Settings of the file-watch receiver task (TaskSettingsViewState with ImportFileWatchSettings).
    /// </summary>
    public interface IImportFileWatchSettingsView : IBaseView
    {
    }
}
