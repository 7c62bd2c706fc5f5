using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the saved form export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormExportView : IBaseDictionaryView
    {
        event ViewEventHandler<ISavedFormExportView, SavedFormsStartExportEventArgs> StartExport;
        event ViewEventHandler<ISavedFormExportView, SavedFormsStartExportEventArgs> StartExportReports;
    }
}
