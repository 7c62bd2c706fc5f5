using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.BFT
{
    /// <summary>
    /// View of the BFT dict import settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBFTDictImportSettingsView : IView
    {
    }
}
