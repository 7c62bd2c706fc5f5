using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the saved form file list view screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormFileListViewView : IBaseSvodView, IBaseDictionaryView
    {
        event ViewEventHandler<IBaseSvodView, LoadFileEventArgs> LoadFile;
    }
}
