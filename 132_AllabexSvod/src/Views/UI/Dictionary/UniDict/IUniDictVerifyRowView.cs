using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.Views.UI.Dictionary.UniDict
{
    /// <summary>
    /// View of the uni dict verify row screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictVerifyRowView : IBaseDictionaryView2, Allabex.Svod.Views.UI.Abstract.IActivateSaveButton
    {
        event ViewEventHandler<IUniDictVerifyRowView, GetUniDictRowsEventArgs> GetUniDictRows;
        event ViewEventHandler<IUniDictVerifyRowView, OpenUniDictEventArgs> OpenUniDict;

        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
        void AfterUniDictRowLoaded(DataTable table, object visualSchema);
    }
}
