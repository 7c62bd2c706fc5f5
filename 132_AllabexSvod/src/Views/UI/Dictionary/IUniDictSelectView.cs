using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// View of the uni dict select screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictSelectView : IView
    {
        event ViewEventHandler<IUniDictSelectView, ViewEventArgs> FullRefresh;
    }
}
