/*
 * Runs three task-list actions on the selected saved forms: checking control ratios, consolidation
 * and autofill. Each action first keeps only forms whose SavedFormLink is above zero. If none are
 * left, it shows an information box and stops. Check and consolidation then run a background step
 * in the view context with a progress caption, and hand a non-empty result to
 * OnValuesSelectingAsync as a multi-select event. A null or empty result shows a no-rights
 * message, and exceptions are saved and shown through ExceptionUtils. Autofill skips the
 * background step and passes the filtered forms on directly.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Lib;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EventArgs;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainControllers;
using Allabex.Svod.DomainControllers.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Attributes;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.References;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Allabex.Svod.Utils.Constants.IdentifierConstants;
using LinkInfo = Allabex.Svod.Utils.Structures.Report.SavedForm.LinkInfo;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> :
    BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
    where TViewInterface : IReportTaskListView
    where TModel : IReportTaskListModel
{
    #region CheckKS

    public async Task CheckKSSavedFormsAsync(List<SavedFormCheckKSInfo> savedForms, CancellationToken cancellationToken, CheckKSMode checkMode)
    {
        // Counts only forms that already exist; for example, links 0, 5 and 12 give a count of 2,
        // so the check goes ahead.
        var savedFormsCount = savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count;
        if (savedFormsCount == 0)
        {
            await ChooseBox.ShowAsync("Проверка невозможна для несозданных отчетов" +
                                      ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information,
                cancellationToken);
            return;
        }

        try
        {
            // The background step receives the whole savedForms list, not only the forms counted
            // above, and the caption stays visible while it runs.
            var checkResults = await TaskBuilder.FromFunc(ct => RunBackgroundForCheckKS(savedForms, ct))
                .RunInViewContext(ViewContext, "Проверка МДКС...");

            // The property pattern fails for both null and an empty list, so both cases lead to
            // the no-rights message.
            if (checkResults is { Count: > 0 })
            {
                // The identifier carries the action type, the check results and the chosen mode,
                // so the selection handler knows which check to run and on what.
                await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder(FormCommands.CheckMDKS)
                    .BlockingViewContext(ViewContext)
                    .OutcomeIdentifier(new ReportCalculationsSettingsIdentifier
                    {
                        ActionType = ActionType.CheckMDKS,
                        SavedForms = checkResults,
                        CheckKSMode = checkMode
                    })
                    .MultiSelect(true)
                    .Build(), cancellationToken);
            }
            else
            {
                await ChooseBox.ShowAsync("Нет прав на проверку контрольных соотношений", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            // Any exception from the background step, the selection or the message boxes is caught
            // here, an OperationCanceledException included, so it never reaches the caller.
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при проверке контрольных соотношений", ex);
        }
    }

    #endregion

    #region Consolidation

    public async Task ConsolidateAsync(List<SavedFormCheckKSInfo> savedForms, CancellationToken cancellationToken)
    {
        // Same existence filter as the check; with no positive links, nothing runs in the
        // background.
        var savedFormsCount = savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count;
        if (savedFormsCount == 0)
        {
            await ChooseBox.ShowAsync("Консолидация невозможна для несозданных отчетов" +
                                      ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information,
                cancellationToken);
            return;
        }

        try
        {
            var consolidationResults = await TaskBuilder.FromFunc(ct => ConsolidationStart(savedForms, ct))
                .RunInViewContext(ViewContext, "Консолидация...");

            if (consolidationResults is { Count: > 0 })
            {
                // Distinct is lazy, so Count() and FirstOrDefault() below each enumerate the
                // results again.
                var dataSources =
                    consolidationResults.Select(sf => sf.DataSource).Distinct();

                // Results from two databases give a count of 2 and stop with a message; results
                // from a single database give 1 and continue.
                if (dataSources.Count() > 1)
                {
                    await ChooseBox.ShowAsync("Выбранные отчеты должны находиться на одной БД", "Внимание",
                        ChooseBoxButtons.Ok, ChooseIcons.Information, cancellationToken);
                }
                else
                {
                    // The one distinct data source becomes the event's data source, so
                    // consolidation runs against that database.
                    var dataSource = dataSources.FirstOrDefault();
                    await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder(ReportCommands.Consolidation, consolidationResults)
                        .MultiSelect(true)
                        .DataSource(dataSource)
                        .BlockingViewContext(ViewContext)
                        .Build(), cancellationToken);
                }
            }
            else
            {
                await ChooseBox.ShowAsync("Нет прав на консолидацию", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            // Consolidation failures are logged and shown in the same way as check failures.
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при консолидации", ex);
        }
    }

    #endregion Consolidation

    #region Autofill

    public async Task AutofillSavedFormsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        // Despite its name, this holds the filtered list itself, and that list is the one sent
        // onward below.
        var savedFormsCount = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
        if (savedFormsCount.Count == 0)
        {
            await ChooseBox.ShowAsync("Автозаполнение недоступно для несозданных отчетов" +
                ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, 
                "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information, 
                cancellationToken);

            return;
        }

        // There is no background step or rights check here; only forms with a positive link are
        // passed to the create-and-autofill selection.
        await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder(ReportCommands.CreateAndAutofill, savedFormsCount)
            .MultiSelect(true)
            .BlockingViewContext(ViewContext)
            .Build(), cancellationToken);
    }

    #endregion Autofill
}
