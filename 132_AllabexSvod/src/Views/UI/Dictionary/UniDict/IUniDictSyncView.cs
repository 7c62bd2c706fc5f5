using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.UniDict
{
    /// <summary>
    /// View of the uni dict sync screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictSyncView : IBaseDictionaryView2
    {
    }
}
