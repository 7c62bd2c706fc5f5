using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.News
{
    /// <summary>
    /// View of the news edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface INewsEditView : IView
    {
    }
}
