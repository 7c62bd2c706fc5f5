using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary org 1 C screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryOrg1CView : IBaseDictionaryView2
    {
    }
}
