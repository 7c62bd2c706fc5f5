/*
 * Creates saved report forms for one selected period and then reloads the task list. The creation
 * handler gets the filter state from the event arguments, or from the navigation view if the
 * arguments have none. It validates the period selection and gathers the checked task ids and the
 * organization/budget links. It then runs the creation in the view context and reloads. A separate
 * helper picks the navigation mode used to obtain a navigation presenter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Utils;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
  where TViewInterface : IReportTaskListView
  where TModel : IReportTaskListModel
{
    public virtual async Task OnCreateSavedFormsAsync(SavedFormsOperationEventArgs args, CancellationToken cancellationToken = default)
    {
        // State passed in under "VIEW_STATE" takes priority; the navigation view is asked only
        // when it is absent.
        ReportFilterViewState? viewState = args.GetAdditional<ReportFilterViewState?>("VIEW_STATE");
        if (viewState == null)
        {
            var navView = await GetNavigationViewAsync(cancellationToken);
            viewState = navView?.GetFilterViewState();
        }

        // With no filter state from either source, the handler returns silently without warning
        // the user.
        if (viewState == null) return;

        // Creation works on exactly one period, so any other count is refused with a warning and
        // nothing is created.
        if (viewState.Periods.Count != 1)
        {
            await ChooseBox.ShowAsync("Выберите один период", caption: "Внимание", icon: ChooseIcons.Stop, token: cancellationToken);
            return;
        }

        // The check above guarantees exactly one period here.
        ViewFilterPeriod period = viewState.Periods[0];
        // The 'All periods' flag makes a period not concrete, so creation is refused with a
        // warning.
        if (period.AllPeriods)
        {
            await ChooseBox.ShowAsync("Снимите галочку 'Все периоды'", caption: "Внимание", icon: ChooseIcons.Stop, token: cancellationToken);
            return;
        }

        // "CREATE_NOTIFICATION2" uses TreeLinks, and every other code uses
        // TreeLinksForNotification. Each organization key maps to a list of budget ids, which is
        // flattened into (budget, organization) pairs with a null budget becoming 0. For example,
        // {5: [7, null]} gives (7,5) and (0,5).
        List<KeyValuePair<int, int>> treeLinks = args.OperationCode == "CREATE_NOTIFICATION2" ?
            viewState.TreeLinks.SelectMany(org => org.Value, (org, budg) => new KeyValuePair<int, int>(budg ?? 0, org.Key))
            .ToList()
            : viewState.TreeLinksForNotification.SelectMany(org => org.Value, (org, budg) => new KeyValuePair<int, int>(budg ?? 0, org.Key))
            .ToList();

        // Falls back to today's date when the arguments carry no "DATE" value.
        DateTime date = args.GetAdditional<DateTime>("DATE", DateTime.Today);

        DataRow[] rows = View.GetCheckedRows();
        // Task ids come from the LINK_TASK column of the checked rows; with nothing checked, an
        // empty list is passed on.
        List<int> tasks = rows.Length > 0 ? rows.Select(r => Convert.ToInt32(r["LINK_TASK"])).ToList() : new List<int>();

        try
        {
            await TaskBuilder
                .FromAsync(async ct =>
                {
                    await Task.Delay(100, cancellationToken).ConfigureAwait(false);

                    ReportCreationPresenter creationPresenter = new ReportCreationPresenter(DataSource);

                    DictionaryList selectedValues = new DictionaryList();
                    // All creation parameters come from the single validated period.
                    selectedValues.SetValue("@INORGANIZATION_LEGAL", period.IdOrg);
                    selectedValues.SetValue("@INPERIOD_DATE", period.StartDate);
                    selectedValues.SetValue("@INPERIOD_TYPE_BUDGETARY_SYSTEM_REPORT", period.IdLevelTypeTask);
                    selectedValues.SetValue("@INPERIOD_TYPE_BUDGET_LEVEL", period.IdLevel);
                    selectedValues.SetValue("@INBUDGET", period.IdBudg);

                    // When the filter has period ids, regular creation runs and the tasks, tree
                    // links, settings and date gathered above are not used.
                    if (viewState.PeriodIds.Count > 0)
                    {
                        await creationPresenter.RegularCreationAsync(viewState.PeriodIds, selectedValues, null, ct).ConfigureAwait(false);
                    }
                    else
                    {
                        await creationPresenter.CreateSavedFormsByTasksAsync(tasks, selectedValues, null, treeLinks, args.OperationSettings, date, ct).ConfigureAwait(false);
                    }
                })
                .RunInViewContext(ViewContext, "Создание уведомлений...");

            // The reload runs only after the creation completes without throwing.
            await ReloadAsync(null, null, null, null, cancellationToken);
        }
        catch (Exception ex)
        {
            // Any failure, including one from the reload, is recorded and shown to the user rather
            // than rethrown.
            ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
        }
    }

    protected virtual async Task<ReportNavigationPresenter> GetNavigationPresenter(CancellationToken cancellationToken = default)
    {
        // Journal, all and periodic-lost-previous modes are kept as they are; every other mode is
        // replaced by the periodic mode.
        var navMode = Model.OutcomeIdentifier.NavigationMode is 
            ReportNavigationMode.ReportJournal or 
            ReportNavigationMode.ReportAll or ReportNavigationMode.ReportPeriodicLostPrevious ? 
                Model.OutcomeIdentifier.NavigationMode : ReportNavigationMode.ReportPeriodic;
        return await ReportNavigationPresenter.GetInstanceAsync(DataSource, navMode, cancellationToken);
    }
}
}
