using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.Views.UI.Abstract
{
    using Task = System.Threading.Tasks.Task;
    /// <summary>
    /// A view of a Svod screen: it asks its presenter to open the user's settings or the monitor, to put
    /// items on the desktop, to save, to run a task and to take signed data; it shows protocols and the
    /// signing dialog.
    /// </summary>
    public interface IBaseSvodView : IView, IShowProtocol
    {
        event AsyncViewEventHandler<IBaseSvodView, ObjectGroupOperationEventArgs> OpenUserSettingsAsync;

        event AsyncViewEventHandler<IBaseSvodView, ObjectGroupOperationEventArgs> OpenSvodMonitorAsync;

        event AsyncViewEventHandler<IBaseSvodView, SvodDesktopEventArgs> SendItemsToDesktopAsync;

        event AsyncViewEventHandler<IBaseSvodView, EdsSignEventArgs> DataSignedAsync;

        /// <summary>
        /// The view asks for a save; the presenter saves the model and fills the result in the event's data.
        /// </summary>
        event AsyncViewEventHandler<IBaseSvodView, ViewEventArgs<SvodSaveResult>> SaveEventAsync;

        event AsyncViewEventHandler<IBaseSvodView, ObjectGroupOperationEventArgs> ExecuteTaskAsync;

        // The same requests of the synchronous presenters (BaseSvodSimplePresenter).
        event ViewEventHandler<IBaseSvodView, ObjectGroupOperationEventArgs> OpenUserSettings;

        event ViewEventHandler<IBaseSvodView, SvodDesktopEventArgs> SendItemsToDesktop;

        /// <summary>
        /// The view asks to open a saved form.
        /// </summary>
        event ViewEventHandler<IBaseSvodView, OpenSavedFormEventArgs> OpenSavedForm;

        event ViewEventHandler<IBaseSvodView, EdsSignEventArgs> DataSigned;

        event ViewEventHandler<IBaseSvodView, ViewEventArgs<SvodSaveResult>> SaveEvent;

        event ViewEventHandler<IBaseSvodView, ObjectGroupOperationEventArgs> ExecuteTask;

        /// <summary>
        /// Redraws what the view shows after a reload (synchronous presenters).
        /// </summary>
        void OnReloadOutcomeInfo();

        /// <summary>
        /// Opens the signing dialog for the objects of the context (synchronous presenters).
        /// </summary>
        void SignData(EdsSignContext signContext);

        /// <summary>
        /// Called before the presenter reloads the data.
        /// </summary>
        void BeforeStartReload();

        /// <summary>
        /// Called before the presenter saves the data.
        /// </summary>
        void BeforeSave();

        /// <summary>
        /// Redraws what the view shows after a reload.
        /// </summary>
        Task OnReloadOutcomeInfoAsync(CancellationToken cancellationToken);

        /// <summary>Shows the errors of a save (its error table).</summary>
        void ShowLogicErrors(SvodSaveResult saveResult);

        void ShowHtmlProtocol(string protocol);

        void ShowHtmlProtocol(string protocol, string caption);

        /// <summary>
        /// Shows the protocol with its caption; <paramref name="value"/> is the flag the report views take with it
        /// (see IReportView); a view that has no use of it shows the protocol as <see cref="ShowHtmlProtocol(string, string)"/> does.
        /// </summary>
        void ShowHtmlProtocol(string protocol, string caption, bool value) => ShowHtmlProtocol(protocol, caption);

        /// <summary>Whether the view holds changes not saved yet.</summary>
        bool HaveChanges { get; }

        /// <summary>Switches the view into (or out of) the state of unsaved changes.</summary>
        void SetEditState(bool editState);

        void ShowPlainText(string caption, string text);

        /// <summary>Shows the table with the column captions of <paramref name="visualSchema"/> (column name, caption).</summary>
        void ShowTable(DataTable table, Dictionary<string, string> visualSchema, string caption);

        /// <summary>Opens the file with the program the system gives it.</summary>
        void FileOpen(string fileName);

        /// <summary>Opens a file the user saved (or asks where to save it).</summary>
        void OpenUserFile(string fileName);

        /// <summary>Prints the html form of one saved form of the print request.</summary>
        void PrintHtmlForm(PrintReportEventArgs printArgs, SavedFormPrintInfo savedFormPrintInfo);

        /// <summary>Saves the changes of the view through the base save of its presenter.</summary>
        void BaseSaveChanges();

        /// <summary>
        /// Opens the signing dialog for the objects of the context.
        /// </summary>
        Task SignDataAsync(EdsSignContext signContext, CancellationToken cancellationToken);
    }
}
