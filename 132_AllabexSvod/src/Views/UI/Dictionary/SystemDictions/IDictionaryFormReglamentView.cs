using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary form reglament screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryFormReglamentView : IBaseDictionaryView2, ISelectedView
    {
    }
}
