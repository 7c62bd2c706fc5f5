using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary reorganization screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryReorganizationView : IBaseDictionaryView2, ISelectedView
    {
    }
}
