using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary EOD screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryEODView : IBaseDictionaryView2, IBaseExportView, IBaseImportView, IActivateSaveButton
    {
    }
}
