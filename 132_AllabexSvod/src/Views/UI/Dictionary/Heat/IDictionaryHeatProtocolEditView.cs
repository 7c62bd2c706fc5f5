using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// View of the dictionary heat protocol edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryHeatProtocolEditView : IView
    {
        event ViewEventHandler<IDictionaryHeatProtocolEditView, HeatProtocolAddFileEventArgs> AddFile;
        event ViewEventHandler<IDictionaryHeatProtocolEditView, HeatProtocolLoadFileEventArgs> LoadFile;
    }
}
