using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the options export xml screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IOptionsExportXmlView : IBaseDictionaryView2
    {
        event ViewEventHandler<IOptionsExportXmlView, OptionsExportXmlEventArgs> ExportOptions;
        event ViewEventHandler<IOptionsExportXmlView, OptionsOpenXmlEventArgs> OpenOptions;
        event ViewEventHandler<IOptionsExportXmlView, OptionsSaveXmlEventArgs> SaveOptions;

        void OnOpenOptions(string opt);
    }
}
