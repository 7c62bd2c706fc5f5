using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// View of the svod client update screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodClientUpdateView : IView
    {
        void FinishCheckUpdates(object result);
        void FinishConnect(object result);
        void FinishDownload(object result);
    }
}
