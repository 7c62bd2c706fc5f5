using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EOD;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views
{
    /// <summary>
    /// The main window of an import run by script: it starts the script, asks for the next step and shows
    /// the current one; it closes when the script is done.
    /// </summary>
    public interface IImportMainView : IView
    {
        event ViewEventHandler<IImportMainView, ImportStartEventArgs> ImportStart;
        event ViewEventHandler<IImportMainView, ProcessBrickEventArgs> ProcessBrick;

        void CloseView();
        void ShowCurrentStep();
    }
}
