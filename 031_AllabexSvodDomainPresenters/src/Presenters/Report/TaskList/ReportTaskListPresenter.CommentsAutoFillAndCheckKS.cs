/*
 * Handles three task-list actions on saved forms: opening a comments window, starting autofill and
 * starting a control-ratio check. Autofill and the check follow the same path. They first refuse
 * if no form has a positive SavedFormLink, then fetch the eligible forms under a progress caption
 * in the view context, then raise a selecting event tagged "AUTOFILL" or "CHECK_KS" through
 * OnValuesSelectingAsync with the view context blocked. A null or empty lookup result is reported
 * as missing rights, and exceptions are saved and shown instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.DomainModels.Core.ReportPeriod;
using Allabex.Svod.Utils.Structures;
using System.Collections.Concurrent;
using System.Threading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Data;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.DictController;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.Core.AccUnitArea;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;

using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.Core.Branch;
using Allabex.Svod.DomainModels.Report.Core.Filial;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.XbrlViewer;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;
using ChooseBox = Allabex.Core.Utils.ChooseBox;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

public abstract partial class ReportTaskListPresenter<TViewInterface, TModel>
    : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
    where TViewInterface : IReportTaskListView
    where TModel : IReportTaskListModel
{

    /// <summary>
    /// Opens the comments view as a separate window titled "Комментарии" for every passed form, and
    /// completes once the presenter has been opened and built.
    /// </summary>
    private async Task ShowCommentsSavedFormsAsync (List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        var comments_presenter = await SavedFormShowCommentsPresenterRunner.OpenAndBuildAsync(DataSource,
            identifier: new SavedFormShowCommentsIdentifier (savedForms),
            windowState: FrameType.Window,
            viewContextOverride: new ViewContextOverride { FrameInfo = new FrameInfo.FrameInfo(){ Text = "Комментарии"} },
            cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Отображение для указанных отчетов/вкладок плагина автозаполнения по формам последнего периода
    /// </summary>
    /// <param name="savedForms">Набор сохраненных форм влияющий на плагин</param>
    /// <param name="cancellationToken">Токен отмены асинхронной задачи</param>
    protected async Task AutoFillSavedFormAsync(List<SavedFormCheckKSInfo> savedForms, CancellationToken cancellationToken)
    {
        // Only forms with SavedFormLink above zero count as created. If two forms both have link
        // 0, the warning is shown and nothing runs. If at least one form is created, the whole
        // list, uncreated forms included, goes on to the lookup.
        if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
        {
            await ChooseBox.ShowAsync("Автозаполнение невозможно для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Error, cancellationToken);
            return;
        }

        // This warning and return sit outside the try, so only failures from the lookup or the
        // event handling reach the catch below.
        try
        {
            // The lookup runs in the view context with the "Автозаполнение..." caption while it
            // works.
            var selectSavedForm = await TaskBuilder.FromFunc(_ => AutoFillSavedFormGetDictValueAsync(savedForms))
                .RunInViewContext(ViewContext, "Автозаполнение...");
            if(selectSavedForm != null && selectSavedForm.Count > 0)
            {
                // Autofill needs all selected forms to share one database. Sources A, A, B give
                // two distinct values and are refused, while A, A gives one and proceeds.
                var dataSourceList = selectSavedForm.Select(sf => sf.DataSource).Distinct();
                if (dataSourceList.Count() > 1)
                {
                    await ChooseBox.ShowAsync("Выбранные отчеты должны находиться на одной БД", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Error, cancellationToken);
                    return;
                }
                // With exactly one distinct source, that source is attached to the event as its
                // DataSource, together with the selected forms as the event values.
                var dataSourceAPFirst = dataSourceList.FirstOrDefault();
                await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder("AUTOFILL", selectSavedForm)
                        .BlockingViewContext(ViewContext)
                        .DataSource(dataSourceAPFirst)
                        .Build()
                    , cancellationToken);
            }
            else
                await ChooseBox.ShowAsync("Нет прав на автозаполнение", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Error, cancellationToken);
        }
        catch (Exception e)
        {
            // The error is recorded and shown to the user; the caller's task still completes
            // normally.
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при автозаполнении", e);
        }
    }

    /// <summary>
    /// Отображение для указанных отчетов/вкладок плагина проверки контрольных соотношений
    /// </summary>
    /// <param name="savedForms">Набор сохраненных форм влияющий на плагин</param>
    /// <param name="cancellationToken">Токен отмены асинхронной задачи</param>
    protected async Task CheckKSSavedFormAsync(List<SavedFormCheckKSInfo> savedForms, CancellationToken cancellationToken,
        CheckKSMode checkMode)
    {
        // The same created-form guard as autofill applies: at least one form needs a positive
        // SavedFormLink.
        if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
        {
            await ChooseBox.ShowAsync(
                "Проверка невозможна для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                "Внимание",
                ChooseBoxButtons.OK, ChooseIcons.Error, cancellationToken);
            return;
        }
        try
        {
            var selectSavedForm = await TaskBuilder.FromFunc(_ => CheckKSGetDictValueAsync(savedForms))
                .RunInViewContext(ViewContext, "Проверка КС...");
            // The property pattern rejects both a null result and an empty list, and either case
            // leads to the no-rights message.
            if (selectSavedForm is {Count: > 0})
            {
                // Unlike autofill, the check makes no single-database test. The selected forms and
                // the requested mode travel inside a settings identifier with the CheckKs action
                // type.
                var reportCalculationsOutcome = new ReportCalculationsSettingsIdentifier()
                {
                    ActionType = ActionType.CheckKs,
                    SavedForms = selectSavedForm,
                    CheckKSMode = checkMode
                };

                // The event values are null and multi-select is on, so the receiver must read the
                // forms and the mode from the outcome identifier rather than from the values.
                await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder("CHECK_KS", null)
                        .BlockingViewContext(ViewContext)
                        .OutcomeIdentifier(reportCalculationsOutcome)
                        .MultiSelect(true)
                        .Build()
                    , cancellationToken);
            }
            else
                await ChooseBox.ShowAsync("Нет прав на проверку контрольных соотношений", "Внимание", ChooseBoxButtons.OK,
                    ChooseIcons.Error, cancellationToken);
        }
        catch (Exception e)
        {
            // As with autofill, the exception is saved and shown, and the method returns without
            // rethrowing.
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при проверке контрольных соотношений", e);
        }
    }
}
