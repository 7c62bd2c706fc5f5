using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// View of the dictionary heat rel calc org screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryHeatRelCalcOrgView : IBaseDictionaryView2, ISelectedView
    {
    }
}
