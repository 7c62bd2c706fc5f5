using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Settings view of the saved-form sync job: it edits the settings object of its TaskSettingsViewState.
    /// </summary>
    public interface ISavedFormSyncView : IView
    {
    }
}
