using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// View of the svod updater screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodUpdaterView : IView
    {
        void FinishCheckUpdates(object result);
        void FinishConnect(object result);
        void FinishDownload(object result);
        void FinishUpdateDb(object result);
        void FinishUploadToDb(object result);
    }
}
