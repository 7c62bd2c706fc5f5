using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.UniDict
{
    /// <summary>
    /// View of the uni dict sync server screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictSyncServerView : IView
    {
    }
}
