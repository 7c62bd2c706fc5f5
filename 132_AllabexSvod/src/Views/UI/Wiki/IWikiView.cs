using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Wiki
{
    /// <summary>
    /// View of the wiki screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IWikiView : IBaseDictionaryView
    {
        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
        void AttachSaveButtonHandler(object data);
        void RemoveSaveButtonHandler(object data);
    }
}
