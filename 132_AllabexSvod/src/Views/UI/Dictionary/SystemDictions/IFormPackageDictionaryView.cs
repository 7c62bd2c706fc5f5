using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the form package dictionary screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IFormPackageDictionaryView : IBaseDictionaryView2
    {
        event ViewEventHandler<IFormPackageDictionaryView, PackageExportEventArgs> ExportPackage;
    }
}
