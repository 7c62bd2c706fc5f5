/*
 * Imports a chosen set of dictionaries in parallel in the background and collects each import's
 * log messages into the model's log table. BackgroundOperation handles "SYNC" by taking the
 * dictionary codes from the "CODE" entry of the event's additional data. SyncDicts then selects
 * the matching rows of SimpleModel.Tree and calls BFTDictImportModel.ImportDiction once per row
 * inside a parallel loop, with all rows sharing one run Guid. OnSaveLogMessage is called from
 * those parallel workers, so writes to SimpleModel.Data and the view refresh take the same lock.
 */
using System;
using System.Collections.Generic;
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
using System.Threading.Tasks;
using Allabex.Core.Utils;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.BFT
{
    public class BFTDictImportPresenter:BaseDictionaryPresenterTemplate<IBFTDictImportView,BFTDictImportModel>
    {
        /// <summary>
        /// Shared lock for the log table, taken by parallel workers when they write and by the UI
        /// thread when it refreshes.
        /// </summary>
        object m_lockThis = new object();

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch(args.OperationCode)
            {
                case "SYNC" :
                    // args.Additional must be a Dictionary<string,object> whose "CODE" entry is a
                    // List<string>, or these casts throw.
                    SyncDicts((List<string>)((Dictionary<string,object>)args.Additional)["CODE"]);
                    break;
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        /// <summary>
        /// Синхронизация справочников
        /// </summary>
        private void SyncDicts(List<string> codes)
        {
            BeginBackgroundCommand("Синхронизация справочников...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        // Builds a DataTable filter "[code] in (...)" from each code passed
                        // through ToDBAwareString and joined with commas. ToList fixes the row set
                        // before the parallel loop starts.
                        var rows = SimpleModel.Tree.Select(String.Format("[code] in ({0})", Allabex.Utilities.StringHelper.ToString(codes.Select(c=>StringHelper.ToDBAwareString(c)), ',')))
                            .ToList();

                        // One Guid is shared by every dictionary in this run, so all their
                        // contexts carry the same Id.
                        Guid guis = Guid.NewGuid();
                        // Each row is imported on its own worker with the same bghandler and
                        // DataSource. Parallel.ForEach waits for every row and rethrows worker
                        // exceptions wrapped in an AggregateException.
                        Parallel.ForEach(rows, row =>
                        {
                            // Each row must have CODE, BEGIN_DATE2 and END_DATE2 columns. A DBNull
                            // date makes Convert.ToDateTime throw an InvalidCastException.
                            BFTDictImportModel.ImportDiction(bghandler, new BFTDictImportModel.BFTImportContext()
                            {
                                DataSource = DataSource,
                                Id = guis,
                                DictCode = row["CODE"].ToString(),
                                StartDate = Convert.ToDateTime(row["BEGIN_DATE2"]),
                                EndDate = Convert.ToDateTime(row["END_DATE2"]),
                                OnSaveLogMessage = OnSaveLogMessage
                            });
                        }
                            );

                        // Nothing is returned to the caller, so result is set to null.
                        result = null;
                        return true;
                    })
                .OnCompleted((s, e) => { })
                .OnFailed((s, e) =>
                {
                    // Any failure from the parallel imports ends up here and is shown with a fixed
                    // caption.
                    DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при импорте справочников", e);
                })
                );
        }

        /// <summary>
        /// Сохранение лога о событии
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        private void OnSaveLogMessage(BFTDictImportModel.BFTImportContext context, string message)
        {
            // Several parallel imports can report at the same moment, so rows are added under the
            // lock.
            lock (m_lockThis)
            {
                var row = SimpleModel.Data.NewRow();
                row["obj"] = context.ObjectDescription;
                // Messages containing "<head>" show a fixed label in the short column, while
                // override_html always keeps the full text.
                row["message"] = message.Contains("<head>") ? "Протокол" : message;
                row["override_html"] = message;
                SimpleModel.Data.Rows.Add(row);
            }

            if (SynchronizationContexts.MainThreadSynchronizationContext != null)
            {
                // UpdateLog runs under the same lock, so the view never reads the table while a
                // worker is adding a row. Send makes the reporting worker wait until the refresh
                // is done.
                var syncCall = new SendOrPostCallback(d => { lock (m_lockThis) { View.UpdateLog(); } });
                SynchronizationContexts.MainThreadSynchronizationContext.Send(syncCall, null);
            }
        }
     }
}
