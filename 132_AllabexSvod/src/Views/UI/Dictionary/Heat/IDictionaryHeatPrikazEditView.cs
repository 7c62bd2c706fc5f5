using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// View of the dictionary heat prikaz edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryHeatPrikazEditView : IView, ISelectedView
    {
        event ViewEventHandler<IDictionaryHeatPrikazEditView, HeatPrikazAddFileEventArgs> AddFile;
        event ViewEventHandler<IDictionaryHeatPrikazEditView, HeatPrikazLoadFileEventArgs> LoadFile;
    }
}
