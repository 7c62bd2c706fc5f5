using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.UniDict
{
    /// <summary>
    /// View of the uni dict edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictEditView : IBaseDictionaryView2, IBaseSvodView, ISelectedView
    {
        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
    }
}
