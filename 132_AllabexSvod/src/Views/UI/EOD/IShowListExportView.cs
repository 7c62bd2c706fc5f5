using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the show list export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IShowListExportView : IView
    {
        event ViewEventHandler<IShowListExportView, ExportEventArgs> Export;
        event ViewEventHandler<IShowListExportView, ExportFormatEventArgs> ExportFormat;

        string FileName { get; }
        bool IsArchive { get; }
        string Path { get; }
        object Version { get; }

        void ConfigureExportFormat(object exportFormat);
    }
}
