using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// View of the update filter dictionary screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUpdateFilterDictionaryView : IBaseDictionaryView, ISelectedView
    {
    }
}
