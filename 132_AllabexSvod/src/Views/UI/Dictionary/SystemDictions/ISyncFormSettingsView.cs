using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the sync form settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISyncFormSettingsView : IBaseDictionaryView, IBaseSvodView
    {
    }
}
