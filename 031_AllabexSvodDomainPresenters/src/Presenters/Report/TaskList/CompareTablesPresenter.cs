/*
 * A presenter for a table-comparison view. When the user finishes choosing visible columns, the
 * model builds Excel files inside a background command with a progress caption. On success the
 * view shows the tables, and a failure is passed to the Svod error reporting. On close, the
 * generated files are deleted and the saved-form model entries marked "COMPARE_TABLES" for the
 * compared forms are removed from outcome storage.
 */
using System;
using System.IO;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Storage.Base;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class CompareTablesPresenter : BaseSvodSimplePresenter<ICompareTablesView, CompareTablesModel>
    {
        # region Overriden methods - presenter events

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // This handler is detached again in UnsubscribeFromViewEvents, so the two methods must
            // stay paired.
            View.AfterSelectVisibleColumns += ViewOnAfterSelectVisibleColumns;
        }


        #endregion

        # region Handlers

        /// <summary>
        /// Пользователь выделил столбцы
        /// </summary>
        private void ViewOnAfterSelectVisibleColumns(ICompareTablesView sender, EventArgs args)
        {

            BeginBackgroundCommand(
                "Загрузка таблиц отчета...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                    {
                        // The out parameter has to be assigned before returning; nothing here
                        // reads it, and the empty arguments array is likewise unused.
                        result = null;
                        SimpleModel.CreateExcelFiles(bgHandler);
                        return true;
                    }), new object[0]).OnFailed((s2, e2) => Tasks.SaveAndShowSvodError(e2.Message, e2))
                .OnCompleted((s3, e3) =>
                {
                    // Откроет окно отчета
                    sender.ShowExcelTables();
                }));
        }

        public override void OnClosed()
        {
            // Temporary Excel files are deleted before the stored results are cleared; a file
            // that can no longer be deleted is left in place and the storage entries for this
            // comparison are still removed.
            SimpleModel.FileNames.ForEach(fileName =>
            {
                // Only IOException is swallowed; any other exception from File.Delete leaves
                // OnClosed before the storage cleanup and base.OnClosed run.
                try
                {
                    File.Delete(fileName);
                }
                catch (IOException)
                {
                }
            });
            // Получим ключи
            var lSF = SimpleModel.SFModelsList.Select(model => model.Identifier.SavedFormLink);
            // lSF is a lazy query, re-evaluated for every key tested. The ObjectCode null check
            // must precede Equals to avoid a NullReferenceException. ToList gathers all matching
            // keys before any removal starts.
            var keys =
                    ModelSeeker.FindModelKeys<SavedFormModel>(
                        key =>
                        lSF.Contains(((ReportIdentifier)key.OutcomeID).SavedFormLink)
                        && ((ReportIdentifier)key.OutcomeID).ObjectCode != null
                        && ((ReportIdentifier)key.OutcomeID).ObjectCode.Equals("COMPARE_TABLES")).ToList();
            // И удалим информацию из хранилища
            keys.ForEach(key => ((IStorage<ModelKey>)OutcomeInfoStorage.GetInstance(key)).Remove(key));

            // Base closing runs last, after the files and storage entries of this comparison are
            // handled.
            base.OnClosed();
        }
        #endregion

        public override void UnsubscribeFromViewEvents()
        {
            base.UnsubscribeFromViewEvents();
            View.AfterSelectVisibleColumns -= ViewOnAfterSelectVisibleColumns;
        }
    }
}
