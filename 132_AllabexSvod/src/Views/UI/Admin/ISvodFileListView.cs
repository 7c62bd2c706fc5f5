using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the svod file list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodFileListView : IBaseDictionaryView, IDataActualizationView
    {
        event ViewEventHandler<ISvodFileListView, SaveFileEventArgs> SaveFile;
    }
}
