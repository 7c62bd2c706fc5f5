using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the svod monitor screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodMonitorView : IBaseDictionaryView, IBaseSvodView
    {
        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
    }
}
