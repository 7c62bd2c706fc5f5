using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.UniDict
{
    /// <summary>
    /// View of the uni dict tree 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictTreeView2 : IBaseDictionaryView
    {
    }
}
