using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the saved form export KSP info screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormExportKSPInfoView : IBaseDictionaryView
    {
    }
}
