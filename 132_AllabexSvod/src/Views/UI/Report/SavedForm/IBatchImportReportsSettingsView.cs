using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the batch import reports settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBatchImportReportsSettingsView : IView
    {
        event ViewEventHandler<IBatchImportReportsSettingsView, ObjectGroupOperationEventArgs> BackgroundOperation;

        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
    }
}
