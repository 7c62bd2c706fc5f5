using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.RRO
{
    /// <summary>
    /// View of the dictionary RRO list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryRROListView : IBaseDictionaryView2
    {
    }
}
