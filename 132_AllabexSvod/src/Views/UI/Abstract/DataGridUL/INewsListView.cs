using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract.DataGridUL
{
    /// <summary>
    /// View of the news list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface INewsListView : IView
    {
        event ViewEventHandler<INewsListView, CopyNewsItemEventArgs> CopyNewsItem;
        event ViewEventHandler<INewsListView, CreateNewsItemEventArgs> CreateNewsItem;
        event ViewEventHandler<INewsListView, EditNewsItemEventArgs> EditNewsItem;
    }
}
