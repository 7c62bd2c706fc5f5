/*
 * Runs the budget registry import in the background when the view raises the "START" operation,
 * and turns each log message from the import into a row of the model's log table.
 * BackgroundOperation sends "START" to SyncBudgetRegistry. That method starts a background command
 * which calls BFTBudgetRegistryImportModel.ImportBudgetRegistry with a new context carrying the
 * view's year and OnSaveLogMessage as callback. The callback can run away from the UI thread, so
 * it adds rows under a lock and refreshes the view through the main thread synchronization
 * context.
 */
using System;
using System.Linq;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD.BFT;
using Allabex.Svod.DomainModels.EOD.BFT;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Multithreading;
using System.Threading;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Core.Utils;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.BFT
{
    public class BFTBudgetRegistryImportPresenter:BaseDictionaryPresenterTemplate<IBFTBudgetRegistryImportView, BFTBudgetRegistryImportModel>
    {
        /// <summary>
        /// Lock object that makes the import callback add rows to SimpleModel.Data one at a time.
        /// </summary>
        object m_lockThis = new object();

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "START" :
                    SyncBudgetRegistry();
                    break;
                // Every other operation code is left to the base class.
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        /// <summary>
        /// Синхронизация бюжетной росписи
        /// </summary>
        private void SyncBudgetRegistry()
        {
            BeginBackgroundCommand("Импорт бюджетной росписи...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        // Each run gets a new Guid, passed to the model as the context Id.
                        Guid guid = Guid.NewGuid();

                        BFTBudgetRegistryImportModel.ImportBudgetRegistry(bghandler, new BFTBudgetRegistryImportModel.BFTImportContext()
                        {
                            Id = guid,
                            Year = View.Year,
                            OnSaveLogMessage = OnSaveLogMessage
                        });

                        // The command has no result to hand back, so the out parameter is set to
                        // null.
                        result = null;
                        return true;
                    })
                .OnCompleted((s, e) => { })
                .OnFailed((s, e) => 
                {
                    // An exception from the import is passed to SaveAndShowSvodError together with
                    // a fixed caption.
                    DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при импорте справочников", e);
                })
                );
        }

        /// <summary>
        /// Сохранение лога о событии
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        private void OnSaveLogMessage(BFTBudgetRegistryImportModel.BFTImportContext context, string message)
        {
            lock (m_lockThis)
            {
                var row = SimpleModel.Data.NewRow();
                row["obj"] = context.ObjectDescription;
                // A message containing "<head>" counts as an HTML protocol: the short column gets
                // a fixed label, while override_html always keeps the full text.
                row["message"] = message.Contains("<head>") ? "Протокол" : message;
                row["override_html"] = message;
                SimpleModel.Data.Rows.Add(row);
            }

            // Without a main thread context the row is still added, but the view is not refreshed.
            if (SynchronizationContexts.MainThreadSynchronizationContext != null)
            {
                var syncCall = new SendOrPostCallback(d => { View.UpdateLog(); });
                // Send waits until View.UpdateLog has run on the main thread before the import
                // goes on.
                SynchronizationContexts.MainThreadSynchronizationContext.Send(syncCall, null);
            }
        }
    }
}
