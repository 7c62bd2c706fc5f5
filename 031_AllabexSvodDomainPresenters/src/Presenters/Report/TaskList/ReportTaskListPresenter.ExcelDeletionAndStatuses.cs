/*
 * These handlers run report operations for the task list: they prepare and open Excel-client
 * files, delete selected, inactive or all versions of reports, restore reports, compute and change
 * statuses, and compare reports. Each one runs its model work through TaskBuilder and
 * RunInViewContext with a progress caption, and catches exceptions to show them through
 * ExceptionUtils.SaveAndShowError instead of rethrowing. Deleting, restoring and changing statuses
 * share one order: change the model, save, reload the affected forms from the server, then repaint
 * the grid. The two deletion variants only build the set to delete and then pass it to
 * DeleteReportsAsync, which asks the user to confirm.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Options;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Utilities;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Презентер просмотра состава документов.
/// </summary>
public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
	where TViewInterface : IReportTaskListView
	where TModel : IReportTaskListModel
{
    /// <summary>
    /// Открытие excel-клиента.
    /// </summary>
    private async Task OnOpenExcelClientInternalAsync(IExcelClientView excelClientView, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        // The lambda fills this context in the background and the code after it reads it; its
        // SavedForms list is what CreateExcelFilesAsync later passes to the view.
        OpenExcelClientContext excelContext = new ();

        try
        {
            await TaskBuilder.FromAsync(async ct =>
            {
                string[] optionsNames = new string[]
                {
                    nameof(OptionName.EXPORT_SVOD_WEB),
                    nameof(OptionName.EXCEL_CLIENT_SAVE_FILE_DIR),
                };

                // Options come from the data source of the first form only, so savedForms must not
                // be empty; an empty list fails here and ends in the catch block. The web URL and
                // save directory read here are then applied to every form.
                SvodOptions options = await this.OptionsLoader.GetOptionsAsync(savedForms[0].DataSource, optionsNames);

                string webUrl = options.GetString(nameof(OptionName.EXPORT_SVOD_WEB), string.Empty);
                string savePath = options.GetString(nameof(OptionName.EXCEL_CLIENT_SAVE_FILE_DIR), string.Empty);

                // On desktop, when files are not opened after saving and no save directory is
                // configured, there is nowhere to put the files. The user is warned and the
                // operation is cancelled.
                if (!AppEnvironment.IsWebApplication && !this.Model.Settings.OpenExcelClienFiles && string.IsNullOrEmpty(savePath))
                {
                    await ChooseBox.ShowAsync("Не задано значение настройки \"Свод-Смарт\\Отчеты\\Excel-клиент\\Путь для сохранения файлов Excel-клиента\"",
                        "Внимание", ChooseBoxButtons.OK, ChooseIcons.Stop, cancellationToken: ct);

                    // The lambda captures the parameter, so this assignment changes the outer
                    // variable; the null check after the lambda then skips opening the client.
                    savedForms = null;
                    excelContext.SavedForms = null;

                    return;
                }

                // For each form, the template path is filled in and the form is recorded in the
                // context. Its data table is then loaded by saved-form link and written by the
                // view to a temporary file named from ExcelClientFileName. Filling the template
                // path comes first because the logging and the file write read
                // ExcelClientFileName.
                foreach (ISavedFormInfo savedForm in savedForms)
                {
                    await this.Model.FillExcelClientTemplatePathAsync(savedForm, ct);

                    excelContext.SavedForms.Add(savedForm);

                    Loggers.Main.InfoFormat("[OnOpenExcelClient] excelTemplatePath = {0}", savedForm.ExcelClientFileName);

                    DataTable dataTable = await this.LoadDataProxy.GetSavedFormExcelClientDataAsync(savedForm.DataSource, savedForm.SavedFormLink, ct);

                    savedForm.ExcelClientTempFile = await excelClientView.SaveExcelClientDataAsync(dataTable, savedForm.ExcelClientFileName, ct);

                    savedForm.WebUrl = webUrl;

                    // The save directory is set only on desktop. The same directory is created
                    // again on each pass of the loop.
                    if (!AppEnvironment.IsWebApplication && !string.IsNullOrEmpty(savePath))
                    {
                        savedForm.ExcelClientSaveFileDir = savePath;
                        PathHelper.CreateDirectory(savePath);
                    }
                }

                excelContext.OpenSavedFile = this.Model.Settings.OpenExcelClienFiles;
            }).RunInViewContext(this.ViewContext, "Открытие excel-клиента...");

            // In the web application the client opens directly with the original list. On desktop
            // the files are built under their own progress caption from the context list, which
            // holds the same forms in the same order.
            if (savedForms != null)
            {
                if (AppEnvironment.IsWebApplication)
                {
                    excelClientView.OpenExcelClient(excelContext, savedForms);
                }
                else
                {
                    await this.CreateExcelFilesAsync(excelClientView, excelContext, cancellationToken);
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при открытии excel-клиента", ex);
        }
    }

    /// <summary>
    /// Создать файлы excel-клиента.
    /// </summary>
    private async Task CreateExcelFilesAsync(IExcelClientView excelClientView, OpenExcelClientContext excelContext, CancellationToken cancellationToken)
    {
        try
        {
            // This has its own try/catch, so an error here is shown under this caption and never
            // reaches the catch block in the caller.
            await TaskBuilder.FromAction(_ =>
            {
                excelClientView.OpenExcelClient(excelContext, excelContext.SavedForms);
            }).RunInViewContext(this.ViewContext, "Формирование файлов");
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при открытии excel-клиента", ex);
        }
    }

    /// <summary>
    /// Удалить отчеты.
    /// </summary>
    private async Task DeleteReportsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        // With BPMS enabled, the question asks about the created reports among those selected.
        string question = this.Model.Settings.UseBPMS ? "Удалить созданные выбранные отчеты?" : "Удалить выбранные отчеты?";

        // The dialog is synchronous and makes the second button the default. Nothing is deleted,
        // saved or refreshed unless the user answers Yes.
        if (ChooseBox.Show(question, "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question, DefaultButtons.Button2) == ChooseResults.Yes)
        {
            try
            {
                await TaskBuilder.FromAction(_ =>
                {
                    this.Model.DeleteReports(savedForms);
                }).RunInViewContext(this.ViewContext, "Удаление отчетов...");

                // The deletion is saved before the list is reloaded from the server, so the reload
                // shows the saved state.
                await this.SaveAsync(null, null, cancellationToken);

                await this.UpdateListFromServerAsync(savedForms, cancellationToken);

                this.View.PaintGrid();
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при удалении отчетов", ex);
            }
        }
    }

    /// <summary>
    /// Удалить неактивные отчеты.
    /// </summary>
    private async Task DeleteNotActiveReportsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        try
        {
            List<ISavedFormInfo> savedFormsForDelete = await TaskBuilder.FromFunc(_ =>
            {
                // Inactive versions are all versions minus the active ones. A version counts as
                // active only when TaskLink, SavedFormLink and DataSourceID all match an active
                // entry. For example, with versions V1, V2 and V3 where only V3 is active, V1 and
                // V2 are deleted.
                List<ISavedFormInfo> allVersions = this.Model.GetAllVersions(savedForms);
                List<ISavedFormInfo> activeVersions = this.Model.GetActiveVersions(savedForms);

                return allVersions.Where(sf => !activeVersions.Exists(s => s.TaskLink == sf.TaskLink
                                                                           && s.SavedFormLink == sf.SavedFormLink
                                                                           && s.DataSourceID == sf.DataSourceID)).ToList();

            }).RunInViewContext(this.ViewContext, "Подготовка отчетов...");

            // An empty or null result skips the confirmation dialog entirely.
            if (savedFormsForDelete is { Count: > 0 })
            {
                await this.DeleteReportsAsync(savedFormsForDelete, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при подготовке отчетов", ex);
        }
    }

    /// <summary>
    /// Удалить все версии.
    /// </summary>
    private async Task DeleteAllVersionsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        try
        {
            // Every version is included, active ones too.
            List<ISavedFormInfo> savedFormsForDelete = await TaskBuilder.FromFunc(_ => this.Model.GetAllVersions(savedForms))
                .RunInViewContext(this.ViewContext, "Подготовка отчетов...");

            if (savedFormsForDelete is { Count: > 0 })
            {
                await this.DeleteReportsAsync(savedFormsForDelete, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при подготовке отчетов", ex);
        }
    }

    /// <summary>
    /// Восстановить отчеты.
    /// </summary>
    private async Task RestoreReportsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        try
        {
            // Restoring follows the same save, reload and repaint order as deletion, but asks for
            // no confirmation.
            await TaskBuilder.FromAction(_ =>
           {
               this.Model.RestoreReports(savedForms);
           }).RunInViewContext(this.ViewContext, "Восстановление отчетов...");

            await this.SaveAsync(null, null, cancellationToken);

            await this.UpdateListFromServerAsync(savedForms, cancellationToken);

            this.View.PaintGrid();
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при восстановлении отчетов", ex);
        }
    }

    /// <summary>
    /// Проверка статусов.
    /// </summary>
    private async Task GetStatusesAsync(SavedFormsOperationEventArgs args, CancellationToken cancellationToken)
    {
        try
        {
            await TaskBuilder.FromAsync(async ct =>
            {
                // At the end of the loop, this holds the statuses available for every selected
                // form, not just for any one of them.
                List<int> statuses = new ();

                for (int i = 0; i < args.SavedForms.Count; i++)
                {
                    // In the BPMS branch, each form's links are appended, and only links whose
                    // count equals i + 1 are kept, which means links seen in every BPMS form so
                    // far. For example, form 0 gives [3,5] and both are kept; form 1 gives [5,7],
                    // the list becomes [3,5,5,7], and only the two 5 entries have count 2. Each
                    // kept link therefore stays in the list i + 1 times.
                    if (this.Model.Settings.UseBPMS && args.SavedForms[i].BpmsStatusLink != 0)
                    {
                        List<int> statusLinks = await this.Model.GetAvailableBPMSStatusesAsync(args.SavedForms[i], ct);

                        statuses.AddRange(statusLinks);

                        //Если статусы в разных задачах повторяются, то они все вываливаются как доступные - не правильно. должны в список попадать те статусы, которые попали во все задачи. Поэтому проверка
                        statuses.RemoveAll(link => !(statuses.Count(s1 => s1 == link) == i + 1));
                    }
                    else
                    {
                        // In the rights branch, only the statuses granted to the first form are
                        // added. A later form can only remove statuses that it explicitly denies.
                        // A status granted only to later forms is never added, and a status
                        // missing from a later form's dictionary stays in the list.
                        FormRight rights = await this.Model.GetFormRightsAsync(args.SavedForms[i], ct);

                        foreach (KeyValuePair<int, bool> status in rights.Statuses)
                        {
                            if (status.Value)
                            {
                                if (i == 0) //добавляем статусы только для первого
                                {
                                    statuses.Add(status.Key);
                                }
                            }
                            else if (i != 0)
                            {
                                statuses.Remove(status.Key);
                            }
                        }
                    }
                }

                // The computed list reaches the view through Additional under the "STATUSES" key.
                args.Additional.Add("STATUSES", statuses);
            }).RunInViewContext(this.ViewContext, "Загрузка прав на отчет...");

            // The view is notified only when the background step finished without an exception.
            await this.View.AfterBackgroundOperationAsync(args, cancellationToken);
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при загрузке прав", ex);
        }
    }

    /// <summary>
    /// Установить статусы.
    /// </summary>
    private Task SetStatusesAsync(SavedFormsOperationEventArgs args, CancellationToken cancellationToken)
    {
        // No note is passed when statuses are set this way.
        return this.ChangeStatusesAsync(args.SavedForms, null, cancellationToken);
    }
    
    /// <summary>
    /// Изменить статусы.
    /// </summary>
    private async Task ChangeStatusesAsync(List<ISavedFormInfo> savedForms, string note, CancellationToken cancellationToken)
    {
        try
        {
            // The change result is computed in the background first. Nothing is applied unless the
            // operation result is Success.
            StatusesChangeResult statusesChangeResult = await TaskBuilder.FromAsync(async ct =>
            {
                return await this.Model.ChangeStatusesAsync(savedForms, note, ct);
            }).RunInViewContext(this.ViewContext, "Расчет возможных статусов...");

            if (statusesChangeResult.OperationResult == SvodOperationResult.Success)
            {
                // The skipped infos are handed to LoadOperationAndInvalidateListAsync along with
                // the work. Inside the lambda, applying the statuses and reloading the list use
                // the outer cancellationToken, not ct.
                await this.LoadOperationAndInvalidateListAsync(async ct =>
                {
                    await TaskBuilder.FromAction(_ =>
                    {
                        this.Model.ChangeStatusesInternal(statusesChangeResult);
                    }).RunInViewContext(this.ViewContext, "Применение статусов...");

                    await this.UpdateListFromServerAsync(savedForms, cancellationToken);
                }, statusesChangeResult.SkippedInfos, cancellationToken);

                // The grid is repainted only when BPMS reported no errors.
                if (!statusesChangeResult.BpmsErrors.Any())
                {
                    this.View.PaintGrid();
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при установке статусов", ex);
        }
    }
    
    /// <summary>
    /// Сравнить отчеты.
    /// </summary>
    private async Task CompareReportsAsync(List<SavedFormOpenInfo> savedForms, CancellationToken cancellationToken)
    {
        // A SavedFormLink of zero or less marks a report that has not been created yet. If any
        // such report is selected, the user gets a message and nothing is compared.
        if (savedForms.Exists(sf => sf.SavedFormLink <= 0))
        {
            await ChooseBox.ShowAsync($"Сравнение недоступно для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Stop, cancellationToken: cancellationToken);
            return;
        }

        // Different mode on desktop opens a modal table comparison of the first two forms, so at
        // least two forms are required and any extra forms are ignored. This branch has no
        // try/catch, so its exceptions propagate to the caller.
        if (this.Model.Settings.CompareMode == SavedFormCompareMode.Different && !AppEnvironment.IsWebApplication)
        {
            await this.CompareTablesPresenterRunner.OpenAndBuildAsync(savedForms[0].DataSource, null,
                new CompareTablesIdentifier()
                {
                    SavedFormInfoFirst = savedForms[0],
                    SavedFormInfoSecond = savedForms[1],
                }, FrameType.Modal,
                viewContextOverride: new ViewContextOverride()
                {
                    FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                    {
                        Text = "Сравнение отчетов"
                    },
                    ViewShowMode = ViewShowMode.Show,
                }, cancellationToken: cancellationToken);
        }
        else
        {
            try
            {
                string html = await TaskBuilder.FromAsync(async ct =>
                {
                    return await this.Model.CompareReportsAsync(savedForms, ct);
                }).RunInViewContext(this.ViewContext, "Сравнение отчетов...");

                // A null HTML result from the model means no protocol window is shown.
                if (html != null)
                {
                    this.View.ShowHtmlProtocol(html, "Протокол сравнения", autoInvokeBrowser: true);
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при сравнении отчетов", ex);
            }
        }
    }
}
