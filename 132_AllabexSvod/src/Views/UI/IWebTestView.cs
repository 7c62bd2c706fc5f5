using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the web test screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IWebTestView : IView
    {
        event ViewEventHandler<IWebTestView, LongCommandEventArgs> LongCommand;
        event ViewEventHandler<IWebTestView, LongCommandEventArgs> LongCommand2;
    }
}
