using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.BFT
{
    /// <summary>
    /// View of the msk 86 N send screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IMsk86NSendView : IView
    {
        event ViewEventHandler<IMsk86NSendView, ObjectGroupOperationEventArgs> BackgroundOperation;
    }
}
