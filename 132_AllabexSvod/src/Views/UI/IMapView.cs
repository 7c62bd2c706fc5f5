using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the map screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IMapView : IView
    {
        event ViewEventHandler<IMapView, OpenMapEventArgs> OpenMap;
    }
}
