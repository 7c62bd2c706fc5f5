using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the svod update configure screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodUpdateConfigureView : IBaseSvodView
    {
        event ViewEventHandler<ISvodUpdateConfigureView, ViewEventArgs> OpenSettings;

        void AfterSave();
        void AfterSqlFileAdded();
        void AfterSqlFolderAdded();
        void ReadOnly(object blockByUser);
        void ShowDialog(string text);
    }
}
