using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// View of the base tree screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseTreeView : IBaseDictionaryView, IBaseDictionaryView2
    {
    }
}
