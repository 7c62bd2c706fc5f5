using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the uni dict tree screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictTreeView : IShowProtocol, IBaseExportView, IBaseImportView, IDataActualizationView
    {
        /// <summary>Shows the protocol (HTML) of an operation on the dictionaries (an import).</summary>
        void ShowHtmlProtocol(string protocol);

        event ViewEventHandler<IUniDictTreeView, ObjectGroupOperationEventArgs> BackgroundOperation;
        event ViewEventHandler<IUniDictTreeView, System.EventArgs> ClearCache;
        event ViewEventHandler<IUniDictTreeView, System.EventArgs> ClearCacheFull;
        event ViewEventHandler<IUniDictTreeView, DeleteUniDictEventArgs> DeleteUniDict;
        event ViewEventHandler<IUniDictTreeView, System.EventArgs> ImportOgs;
        event ViewEventHandler<IUniDictTreeView, OpenUniDictDictionaryEventArgs> OpenDictionary;

        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
    }
}
