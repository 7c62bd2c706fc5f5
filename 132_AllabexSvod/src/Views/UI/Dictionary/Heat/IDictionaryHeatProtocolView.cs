using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// View of the dictionary heat protocol screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryHeatProtocolView : IBaseDictionaryView2
    {
    }
}
