/*
 * Lets the file list view save chosen disk files into the model in the background. When the view
 * raises SaveFile, the presenter creates a model file and saves it once for each existing path. It
 * keeps the first failing save result and merges the report tables of later failures into it. On
 * completion it shows that combined result if any save failed, or otherwise reloads the list; a
 * failed command shows the error and reloads.
 */
using System.Data;
using System.IO;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public class SvodFileListPresenter : BaseDictionaryPresenterTemplate<ISvodFileListView, SvodFileListModel>
    {
        #region Overrides of BaseDictionaryPresenterTemplate<ISvodFileListView,SvodFileListModel>

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // The handler is added after the base subscriptions and removed before the base
            // unsubscribes, so each call pair stays symmetric.
            View.SaveFile += View_SaveFile;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.SaveFile -= View_SaveFile;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        private void View_SaveFile(ISvodFileListView sender, SaveFileEventArgs args)
        {
            // A null or empty selection returns at once without starting background work.
            if (args.FilePathes == null || args.FilePathes.Count == 0)
            {
                return;
            }
            // Shared by the background lambda and OnCompleted; it stays null while every save
            // succeeds, which is how completion chooses to reload.
            SvodSaveResult saveResult = null;
            BeginBackgroundCommand($"Сохранение файлов...",
                BghInViewContextBuilder.FromBackgroundCommand((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    foreach (var filePath in args.FilePathes)
                    {
                        // Paths that no longer exist are skipped without any error.
                        if (File.Exists(filePath))
                        {
                            var fileInfo = new FileInfo(filePath);
                            // CreateNewFile must come before Save, since each Save acts on the
                            // file just created in the model.
                            SimpleModel.CreateNewFile(fileInfo);
                            var saveResultLocal = (SvodSaveResult)SimpleModel.Save(bgHandler);
                            // A null result or NoErrors counts as success and adds nothing to the
                            // combined result.
                            if (saveResultLocal != null
                                && saveResultLocal.ErrorID != SvodSaveResult.InternalErrors.NoErrors)
                            {
                                if (saveResult == null)
                                {
                                    saveResult = saveResultLocal;
                                }
                                else
                                {
                                    if (saveResultLocal.ReportOutputTable != null)
                                    {
                                        if (saveResult.ReportOutputTable != null)
                                        {
                                            // Rows from later failures are merged with
                                            // preserveChanges true and MissingSchemaAction.Ignore,
                                            // so columns absent from the first table are dropped.
                                            saveResult.ReportOutputTable.Merge(saveResultLocal.ReportOutputTable,
                                                                               true, MissingSchemaAction.Ignore);
                                        }
                                        else
                                        {
                                            saveResult.ReportOutputTable = saveResultLocal.ReportOutputTable;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return true;
                }))
                .OnCompleted((s3, e3) =>
                    {
                        // When any save failed, the view shows the combined result and the list is
                        // not reloaded.
                        if (saveResult != null)
                        {
                            View.OnOutcomeSaved(saveResult);
                        }
                        else
                        {
                            BeginReload();
                        }
                    })
                .OnFailed((s3, e3) =>
                    {
                        DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
                        BeginReload();
                    }));
        }
    }
}
