using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// View of the base dictionary 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseDictionaryView2 : IView, IShowProtocol, Abstract.IBaseDictionaryView
    {
    }
}
