/*
 * Adds three long-running actions to the task-list presenter: heterogeneous consolidation of one
 * saved report, status restore for a group of saved reports, and sending saved reports to the
 * electronic archive. Each action runs its work through TaskBuilder and RunInViewContext with a
 * progress caption, and catches exceptions through ExceptionUtils.SaveAndShowError using the
 * presenter's DataSource. Consolidation checks the report link, the number of selected periods and
 * the user's rights before it builds a calculation context. Restore runs in a fixed order:
 * restore, save, refresh from the server, repaint. Archive sending gets ecard arguments from
 * SendToEarcPresenter, creates the ecards, shows the HTML protocol and deletes the transferred
 * files.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.IoC;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainObjects.FileArchive;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Report.Scheduler;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCheck;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportExport;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportImport;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportPrintDocuments;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Properties.Icons;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Hierarchy;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Classificators;
using Allabex.Svod.Utils.Structures.Report;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.Abstract.Report.TaskList;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Utilities;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
/// <summary>
/// Пpесенер для справочника "Задачи расчетов"
/// </summary>
public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
    where TViewInterface : IReportTaskListView
    where TModel : IReportTaskListModel

{
    #region Methods

    /// <summary>
    /// Сведение
    /// </summary>
    public  async Task SvodAsync(ISavedFormInfo savedForm,CancellationToken cancellationToken)
    {
        //Подготавливаем отчет
        if (savedForm.SavedFormLink <= 0)
        {
            // A link of zero or less counts as a report that has not been created yet, so the
            // warning adds the model's shared not-created text and no consolidation runs.
            await ChooseBox.ShowAsync("Сведение недоступно для несозданного отчета" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                "Внимание", ChooseBoxButtons.Ok, iconSet: ChooseIcons.Warning, cancellationToken: cancellationToken);
        }
        else if (this.Model.OutcomeIdentifier.Periods == null || this.Model.OutcomeIdentifier.Periods.Count != 1)
        {
            // A null period list, or any count other than one, is rejected here, because the
            // context below reads Periods[0]. For example, two selected periods end on this
            // warning.
            await ChooseBox.ShowAsync("Выберите один период",
                "Внимание", ChooseBoxButtons.Ok, iconSet: ChooseIcons.Warning, cancellationToken: cancellationToken);
        }
        else
        {
            // The try covers only the rights check and the consolidation. Both warning branches
            // above run outside it.
            try
            {
                // The action passed here is empty. The rights test itself runs after this task
                // completes.
                await TaskBuilder.FromAction(_ =>
                {
                }).RunInViewContext(this.ViewContext, "Проверка прав...");

                // Consolidation needs write access, an unsigned form, and a status that the
                // model's status list accepts as editable. If any one of these fails, the method
                // stops.
                if (!savedForm.IsWrite || savedForm.IsSigned || !SavedFormStatusUtils.IsStatusEdited(this.Model.Statuses, savedForm.SavedFormStatusLink))
                {
                    await ChooseBox.ShowAsync("Нет прав на свод",
                            "Внимание", ChooseBoxButtons.Ok, iconSet: ChooseIcons.Warning, cancellationToken: cancellationToken);
                    // Brings the presenter's window back to the front after the warning, before
                    // the early return.
                    this.ViewContext.BringToForeground();

                    return;
                }

                // The period type comes from SafeType cast to int, and the number from SafeNumber.
                // Overwrite is always true, and the data source is taken from the saved form, not
                // from the presenter.
                await SavedFormSvodPresenter.SvodAsync(this,
                    new SvodCalculationContext
                    {
                        SvodType = ReportSvodType.Heterogeneous,
                        Year = this.Model.OutcomeIdentifier.Periods[0].Year,
                        PeriodType = (int)this.Model.OutcomeIdentifier.Periods[0].SafeType,
                        PeriodNumber = this.Model.OutcomeIdentifier.Periods[0].SafeNumber,
                        SavedFormLink = savedForm.SavedFormLink,
                        Overwrite = true,
                        DataSource = savedForm.DataSource
                    }, cancellationToken);
            }
            catch (Exception e)
            {
                // The error is logged and shown with the presenter's data source, and the window
                // is brought forward again, as after the rights warning.
                ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при сведении отчета", e);
                this.ViewContext.BringToForeground();
            }
        }
    }

    #endregion

    #region  Восстановление

    /// <summary>
    /// Восстановление
    /// </summary>
    public  async Task RestoreReportAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        // A failure in any step (restore, save, refresh) shows one error message, and the later
        // steps do not run.
        try
        {
            await TaskBuilder.FromAction(_ =>
            {
                // Status restore runs inside the view-context task. Saving, refreshing the same
                // forms and repainting wait until it has finished, so the save sees the restored
                // statuses.
                this.PerformSavedFormStatusRestore(savedForms);
            }).RunInViewContext(this.ViewContext, "Восстановление отчетов...");

            //Сохраняем модель
            await this.SaveAsync(cancellationToken: cancellationToken);

            //Обновляем модель
            await this.UpdateListFromServerAsync(savedForms, cancellationToken);

            //Перерисовываем грид
            this.View.PaintGrid();
        }
        catch (Exception e)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при восстановлении отчетов", e);
        }
    }

    #endregion

    #region Отправка в E-архив

    /// <summary>
    /// Отправка в E-архив
    /// </summary>
    public  async Task SendToEarchiveAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        try
        {
            //Список для печати
            var savedFormsForPrint = new List<ISavedFormInfo>();
            //Список для экспорта
            var savedFormsForExport = new List<ISavedFormInfo>();

            // The log line records the data source before the call. The token passed on is the one
            // TaskBuilder supplies, not the method's cancellationToken.
            var earchArguments = await TaskBuilder.FromAsync<FileArchiveTaskArguments>(async token =>
            {
                CommonLogger.AssuranceLogInfo($"Вызов SendToEarcPresenter.SendToEarchiveProcessAsync({DataSourceUtils.DataSourceToString(this.DataSource)})");
                return await SendToEarcPresenter.SendToEarchiveProcessAsync(this, this.DataSource, savedForms, token);
            }).RunInViewContext(this.ViewContext, "Отправка отчетов в архив...");

            // Ecards are created only when the result is non-null and holds at least one ecard.
            if (earchArguments != null && earchArguments.Ecards != null && earchArguments.Ecards.Count > 0)
            {
                // The archive data source is looked up from the presenter's current data source.
                var eaDs = await this.EArchiveTasks.GetEaDataSourceAsync(this.DataSource, cancellationToken);

                // CreateEcardSilentAsync returns a tuple, and only its second item, the protocol
                // file path, is used.
                var htmlProtocolPath = (await this.EArchiveTasks.CreateEcardSilentAsync(earchArguments.Ecards, eaDs, this.DataSource, cancellationToken)).Item2;
                TViewInterface view;
                // The protocol is shown only when a non-empty path came back.
                if (!string.IsNullOrEmpty(htmlProtocolPath))
                {
                    view = this.View;
                    view.ShowHtmlProtocol(htmlProtocolPath);
                }
                // Every file listed in each ecard's transfers is deleted, whether or not a
                // protocol was shown.
                foreach (var ecard in earchArguments.Ecards)
                    foreach (var fileTransfer in ecard.FileTransfers)
                        PathHelper.DeleteFile(fileTransfer.FilePath);
            }

            // Forms collected for printing go to the selection handler under the SEND_TO_EARC key.
            if (savedFormsForPrint.Count > 0)
                await this.OnValuesSelectingAsync(new SelectingViewEventArgs("SEND_TO_EARC", savedFormsForPrint),cancellationToken);
            // The no-rights warning appears when both the print list and the export list are
            // empty.
            if (savedFormsForPrint.Count == 0 && savedFormsForExport.Count == 0)
                await ChooseBox.ShowAsync("Нет прав на отправку отчетов в архив", "Внимание", ChooseBoxButtons.Ok, iconSet: ChooseIcons.Warning, cancellationToken: cancellationToken);

        }
        catch (Exception e)
        {
            // Any failure, including during file deletion, ends in this single message.
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при отправке отчетов в архив", e);
        }
    }

    #endregion
}
