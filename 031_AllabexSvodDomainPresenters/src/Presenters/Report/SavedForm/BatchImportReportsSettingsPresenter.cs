/*
 * Presents the batch report import settings. When the view raises a background operation with the
 * LOAD_STATUSES code, the presenter loads the saved-form status dictionary on a background thread.
 * It puts the status list into the event arguments and hands those same arguments back to the
 * view. Other operation codes are ignored, since the switch has no other branch.
 */
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Класс презентера настроек массовой загрузки отчётов.
    /// </summary>
    public class BatchImportReportsSettingsPresenter : SimplePresenter<IBatchImportReportsSettingsView, BatchImportReportsSettingsModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.BackgroundOperation += OnBackgroundOperation;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.BackgroundOperation -= OnBackgroundOperation;

            base.UnsubscribeFromViewEvents();
        }

        private void OnBackgroundOperation(IBatchImportReportsSettingsView sender, ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case OperationCodes.LOAD_STATUSES:
                    LoadStatuses(args);
                    break;
            }
        }

        private void LoadStatuses(ObjectGroupOperationEventArgs args)
        {
            BeginBackgroundCommand("Загрузка справочника статусов отчетов..", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    result = null;

                    var data = LoadDataModel2.GetDictSavedFormStatuses(bghandler, new LoadDataContext2(DataSource));

                    // The status list travels back inside args rather than through result, so the
                    // view reads it from the arguments passed to AfterBackgroundOperation.
                    args.SetAdditional(SavedFormStatusUtils.GetStatusesList(data));

                    return true;
                }).OnCompleted((s, e) =>
                    {
                        // The callback is skipped when the view context was disposed during
                        // loading. A failure is shown as an error message and never reaches the
                        // view callback.
                        if (!ViewContext.IsDisposed)
                        {
                            View.AfterBackgroundOperation(args);
                        }
                    }).OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при загрузке справочника статусов отчетов: ", e)));
        }
    }
}
