using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the news screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface INewsView : IView
    {
        event ViewEventHandler<INewsView, ActualNewsChangedEventArgs> ActualNewsChanged;
        event ViewEventHandler<INewsView, AttachedFileDataRequestedEventArgs> AttachedFileDataRequested;

        object OnAttachedFileDataLoaded(int newsLink, int fileLink, object action);
    }
}
