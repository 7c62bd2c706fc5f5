using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EOD.BFT
{
    /// <summary>
    /// View of the BFT dict import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBFTDictImportView : IBaseDictionaryView
    {
        void UpdateLog();
    }
}
