using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the mchd import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IMchdImportView : IBaseDictionaryView, IBaseSvodView
    {
    }
}
