using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EOD;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views
{
    /// <summary>
    /// The main window of an export run by script: it starts the script, asks for the next step and shows
    /// the current one; it closes when the script is done.
    /// </summary>
    public interface IExportMainView : IView
    {
        event ViewEventHandler<IExportMainView, ExportStartEventArgs> ExportStart;
        event ViewEventHandler<IExportMainView, ProcessBrickEventArgs> ProcessBrick;

        void CloseView();
        void ShowCurrentStep();
    }
}
