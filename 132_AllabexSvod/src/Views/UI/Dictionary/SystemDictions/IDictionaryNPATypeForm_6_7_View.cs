using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary NPA type form 6 7 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryNPATypeForm_6_7_View : IBaseDictionaryView2
    {
    }
}
