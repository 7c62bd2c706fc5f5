using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the show html screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IShowHtmlView : IView
    {
    }
}
