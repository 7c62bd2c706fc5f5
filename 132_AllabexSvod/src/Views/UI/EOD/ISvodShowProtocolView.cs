using Allabex.Core.Views.Events;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the svod show protocol screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodShowProtocolView : IShowProtocolView
    {
        event ViewEventHandler<ISvodShowProtocolView, OpenImportedObjectEventArgs> OpenObject;

        void SetHTML(object htmlLog);
    }
}
