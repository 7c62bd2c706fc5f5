using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the excel import settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IExcelImportSettingsView : IBaseDictionaryView2, ISelectedView
    {
        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
    }
}
