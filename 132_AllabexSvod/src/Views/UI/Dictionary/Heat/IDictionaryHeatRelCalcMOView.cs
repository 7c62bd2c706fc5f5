using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// View of the dictionary heat rel calc MO screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryHeatRelCalcMOView : IBaseDictionaryView2, ISelectedView
    {
    }
}
