/*
 * Private asynchronous handlers of the report task list presenter. They load saved-form rights,
 * hide rows for saved forms that were never created, reload new versions of forms that were
 * earlier loaded from EPBS, and open the EPBS report-load and batch-export frames. Long work is
 * wrapped with TaskBuilder and run in the view context under a progress caption. Exceptions from
 * that work are caught and passed to ExceptionUtils.SaveAndShowError rather than rethrown.
 */
using Allabex.ApplicationBlocks.EventBus.Common;
using Allabex.Core.Data;
using Allabex.Core.DataSource;
using Allabex.Core.Diagnostics;
using Allabex.Core.DomainControllers.Abstract.CommonOperation;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using Allabex.Core.Models.Abstract.Filter;
using Allabex.Core.Models.Filter;
using Allabex.Core.Models.Filter.LogicalOperator;
using Allabex.Core.Models.Filter.Operator;
using Allabex.Core.Models.Filter.Wrapper;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract.Outcome;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.DomainCollections.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.SearchSavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Workspaces;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainObjects.Systems;
using Allabex.Svod.DomainObjects.Walkers;
using Allabex.Svod.DomainObjects.Walkers.Template;
using Allabex.Svod.DomainPresenters.ModelExtensions.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.EOD;
using Allabex.Svod.Utils.Enum;
using Allabex.Svod.Utils.Enum.EOD;
using Allabex.Svod.Utils.Spreadsheet;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewModes;
using Allabex.Svod.Views.ViewStates;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using Allabex.Utilities.ValueConverting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
    where TViewInterface : IReportTaskListView
    where TModel : IReportTaskListModel
{
    #region Приватные методы

    private async Task OnLoadRightsAsync(SavedFormsOperationEventArgs args, CancellationToken cancellationToken)
    {
        try
        {
            // The rights load runs first; if it throws, the jump to the catch skips the view
            // notification below, so the view only hears about a load that completed.
            await TaskBuilder.FromAsync((CancellationToken ct) => LoadSavedFormsRightsAsync(args, ct))
                .RunInViewContext(ViewContext, "Загрузка прав на отчет...");
            await View.AfterBackgroundOperationAsync(args, cancellationToken);
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке прав", ex);
        }
    }

    private async Task HideNotCreatedSavedFormsAsync()
    {
        // The view is unbound while rows are deleted and rebound on both the success and failure
        // paths, so the grid never stays detached.
        View.UnBindData();
        try
        {
            await TaskBuilder.FromAction((IProgress<ProgressInfo> progress, CancellationToken ct) =>
                {
                    var model = Model;
                    // The flag is cleared on the model before the matching rows are removed from
                    // Tasks and Versions.
                    model.LoadNotCreatedSavedForms = false;
                    // A row matches only when both links are negative: a row with link_task -1 and
                    // link_saved_form 5 is kept.
                    var filter = "[link_task] < 0 and [link_saved_form] < 0";
                    // Select returns an array snapshot, so deleting rows inside the loop does not
                    // disturb the enumeration.
                    foreach (DataRow row in Model.Tasks.Select(filter))
                    {
                        row.Delete();
                        // AcceptChanges right after Delete removes the row outright instead of
                        // leaving it as a pending deletion in the table.
                        row.AcceptChanges();
                    }
                    foreach (DataRow row in Model.Versions.Select(filter))
                    {
                        row.Delete();
                        row.AcceptChanges();
                    }
                })
                .RunInViewContext(ViewContext, "Скрытие отчетов...");
            View.BindData();
        }
        catch (Exception ex)
        {
            // Rebinding happens before the error is shown, so the view reflects whatever rows were
            // already removed.
            View.BindData();
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при скрытии отчетов", ex);
        }
    }

    private async Task ReloadEpbsVersionsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
        var epbsSavedForms = new List<ISavedFormInfo>();
        foreach (var savedForm in savedForms)
        {
            // Only forms whose model row has a non-null, non-empty EPBS_STATUS count as loaded
            // from EPBS; the rest are dropped from the request.
            if (!Allabex.Utilities.Utils.IsNullOrDBNullOrEmpty(Model.GetSavedFormRow(savedForm)["EPBS_STATUS"]))
            {
                epbsSavedForms.Add(savedForm);
            }
        }

        // With no qualifying form, the user gets a warning and nothing is loaded.
        if (epbsSavedForms.Count == 0)
        {
            await ChooseBox.ShowAsync("Для загрузки новых версий отчетов необходимо выбрать формы, которые ранее уже были загружены из ЕПБС", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning, cancellationToken);
            return;
        }

        // The qualifying forms are filled in the model before their period, link and form-code
        // properties are read below.
        Model.FillSavedForms(epbsSavedForms);
        // Each form contributes the day after its period end, so a period ending on 31 March
        // yields 1 April; forms sharing a period collapse to one date.
        var periods = epbsSavedForms
            .Select(sf => DateUtils.GetPeriodEnd((int)sf.PeriodType, sf.PeriodNumber, sf.PeriodYear).AddDays(1d))
            .Distinct()
            .ToList();
        // Tuple equality makes two forms with the same budget and organization links produce a
        // single pair.
        var treePairs = epbsSavedForms
            .Select(sf => (sf.BudgetLink, sf.OrganizationLink))
            .Distinct()
            .ToList();
        var forms = epbsSavedForms
            .Select(sf => sf.FormCode)
            .Distinct()
            .ToList();

        try
        {
            var state = await TaskBuilder.FromAsync((IProgress<ProgressInfo> progress, CancellationToken ct) => LoadNewVersionsFromEpbsAsync(periods, treePairs, forms, progress, ct))
                .RunInViewContext(ViewContext, "Загрузка новых версий отчетов из ЕПБС...");
            // The result protocol is shown whatever the outcome, but the task list is reloaded
            // only when the result type is Success.
            View.ShowHtmlProtocol(state.ResultText);
            if (state.ResultType == TaskResultType.Success)
            {
                await AutoReloadAsync(null, true, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке отчетов из ЕПБС", ex);
        }
    }

    private async Task OpenEbudgetReportLoadAsync(CancellationToken cancellationToken)
    {
        var identifier = Model.OutcomeIdentifier;
        // Without an outcome identifier the load frame is not opened and no message is shown.
        if (identifier == null)
            return;

        // The identifier's tree links reach the load presenter only through AdditionalParams under
        // the key "LINKS".
        var loadIdentifier = new BaseDictionaryIdentifier
        {
            AdditionalParams = new SerializableDictionary<string, object>
            {
                { "LINKS", identifier.GetTreeLinks() }
            }
        };
        await EbudgetReportLoadPresenterRunner.OpenAndBuildAsync(DataSource, null, loadIdentifier, FrameType.Modal, null, null, null, null, null, null, cancellationToken);
    }

    private async Task OpenSavedFormBatchExportAsync(CancellationToken cancellationToken)
    {
        var identifier = Model.OutcomeIdentifier;
        var periods = identifier?.Periods;
        // A null identifier, a null period list and a list with zero or several periods all
        // produce the same warning.
        if (periods == null || periods.Count != 1)
        {
            await ChooseBox.ShowAsync("Выберите один период", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning, cancellationToken);
            return;
        }

        // The export state starts with empty hierarchy and form selections; only the single chosen
        // period is passed in the identifier.
        var viewState = new SavedFormBatchExportViewState
        {
            BudgetHierarchyLinks = new SerializableDictionary<int, List<int?>>(),
            FormLinks = new List<int>()
        };
        var exportIdentifier = new SavedFormBatchExportIdentifier
        {
            Period = identifier.Periods[0]
        };
        await SavedFormBatchExportPresenterRunner.OpenAndBuildAsync(DataSource, null, exportIdentifier, FrameType.Window, null, null, viewState, null, null, null, cancellationToken);
    }
    #endregion
}
