using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.RPN
{
    /// <summary>
    /// View of the notice list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface INoticeListView : IBaseDictionaryView, ISelectedView
    {
    }
}
