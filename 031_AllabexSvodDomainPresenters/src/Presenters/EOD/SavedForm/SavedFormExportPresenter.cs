/*
 * Handles a view's request to export saved forms by running the export as a background command.
 * The view event is subscribed in SubscribeToViewEvents, and its handler copies the event
 * arguments into an export context. Depending on the arguments, the background work either fetches
 * export data back into the arguments or performs the export and keeps its result. On success, a
 * non-empty protocol is shown as HTML in the view that raised the event.
 */
using System.Timers;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.EOD.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm
{
    [KnownViewType(typeof(ISavedFormExportView))]
    [KnownModelType(typeof(SavedFormExportModel))]
    public class SavedFormExportPresenter : BaseDictionaryPresenterTemplate<ISavedFormExportView, SavedFormExportModel>
    {
        #region Переопределенные методы презентера

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.StartExportReports += view_StartExport;
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Detaches in the reverse order of SubscribeToViewEvents, so this handler is gone
            // before the base class tears down its own subscriptions.
            View.StartExportReports -= view_StartExport;

            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region Методы

        private void view_StartExport(ISavedFormExportView sender, SavedFormsStartExportEventArgs args)
        {
            // The timer is disposed in both the failure and completion callbacks, so it does not
            // outlive the command whichever way it ends.
            var timer = CreateTimer();
            var exportContext = new SavedFormExportModel.SavedFormsExportContext
                                    {
                                        SavedForms = args.SavedForms,
                                        ExportFormat = args.ExportType,
                                        PackToArchive = args.PackToArchive,
                                        Path = args.Path,
                                        RelativePath = args.RelativePath,
                                        WithChildren = args.WithChildren,
                                        OneFile = args.OneFile,
                                        ExportFiles = args.ExportFiles,
                                        UniqueFileIndex = args.UniqueFileIndex,
                                        IsLastFile = args.IsLastFile
                                    };

            // The background lambda assigns this variable and OnCompleted reads it later. It stays
            // null when the async child-export branch runs.
            SavedFormExportModel.SavedFormsExportResult exportResult = null;
            BeginBackgroundCommand(
                "Экспорт отчетов...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // The data-only path is taken only when the WithChildren value is not
                        // NoQF101 and AsyncChildExport is set. Every other combination performs a
                        // full export.
                        if (args.WithChildren != SavedFormsWithChildren.NoQF101 && args.AsyncChildExport)
                        {
                            var exportData = SimpleModel.GetSavedFormsExportData(
                                bgHandler, exportContext);
                            if (exportData.HasTables())
                            {
                                // Only the first table is handed back through args. If the data
                                // has no tables, args.ExportResult is left as it was.
                                args.ExportResult = exportData.Tables[0];
                            }    
                        }
                        else
                        {
                            exportResult = SimpleModel.ExportSavedForms(bgHandler, exportContext);
                        }
                        // Returns true with a null result on both branches; errors surface only as
                        // exceptions routed to OnFailed.
                        return true;
                    })
                .OnFailed((sender2, e2) =>
                    {
                        DisposeTimer(timer);
                        Tasks.Tasks.SaveAndShowSvodError("Ошибка при экспорте отчетов", e2);
                    })
                .OnCompleted((sender3, e3) =>
                    {
                        DisposeTimer(timer);
                        // Because the async branch never sets exportResult, no protocol is shown
                        // for it. The same holds for a non-successful completion or an empty
                        // protocol.
                        if (e3 == CompleteState.Success && exportResult != null && !string.IsNullOrEmpty(exportResult.Protocol))
                        {
                            sender.ShowHtmlProtocol(exportResult.Protocol);
                        }
                    })
                .OnProgress(OnProgress));
        }

        #endregion
    }
}
