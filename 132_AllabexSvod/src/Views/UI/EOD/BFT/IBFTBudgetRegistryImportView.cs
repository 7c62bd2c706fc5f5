using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EOD.BFT
{
    /// <summary>
    /// View of the BFT budget registry import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBFTBudgetRegistryImportView : IBaseDictionaryView
    {
        int Year { get; }

        void UpdateLog();
    }
}
