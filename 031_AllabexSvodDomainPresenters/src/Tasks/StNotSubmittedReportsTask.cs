/*
 * Runs on application start and shows not-submitted reports, except when the project is "243н",
 * compared case-insensitively. A background check is shown in the status bar. It returns false
 * when the REPORTS_CALENDAR_AT_START option is off. Otherwise it loads planning tasks and returns
 * true if any row has ISTATUS 0. Only a true result opens the planner's not-submitted-reports
 * view. Any exception from the check or the view is caught and passed to the error utility instead
 * of propagating.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;
using Allabex.TaskSchedulerService.Common;

namespace Allabex.Svod.DomainPresenters.Tasks;

[TaskScheduler("Svod.StNotSubmittedReports", "Календарь бухгалтера", "Календарь бухгалтера при запуске приложения", 
    new[] { typeof(StartTrigger) }, null, false, null, false, true)]
public class StNotSubmittedReportsTask : SchedulerTask<TaskSchedulerServiceSettings>
{
    private readonly LoadDataProxy _loadDataProxy;
    private readonly OptionsLoader _optionsLoader;
    private readonly PlannerTasks _plannerTasks;

    public StNotSubmittedReportsTask(SchedulerTaskDeps<TaskSchedulerServiceSettings> deps, LoadDataProxy loadDataProxy, OptionsLoader optionsLoader,
                                     PlannerTasks plannerTasks)
        : base(deps)
    {
        _loadDataProxy = loadDataProxy;
        _optionsLoader = optionsLoader;
        _plannerTasks = plannerTasks;
    }

    public override async Task RunAsync(CancellationToken cancellationToken)
    {
        if (!string.Equals(SvodApplication.Project, "243н", StringComparison.InvariantCultureIgnoreCase))
        {
            try
            {
                // The lambda uses the ct supplied by TaskBuilder, not the method's
                // cancellationToken, which is used only for the display call.
                var hasData = await TaskBuilder.FromAsync(async (ct) =>
                {
                    var optionValues = await _optionsLoader.GetOptionsAsync(DataSource, new[] { "REPORTS_CALENDAR_AT_START" });
                    // With the option unset the default false applies, so the planning query runs
                    // only when the option is explicitly on.
                    if (!optionValues.GetValue("REPORTS_CALENDAR_AT_START", false))
                        return false;

                    var notSubmittedReports = await _loadDataProxy.PlannigTasksAsync(DataSource, ct);
                    // The row scan runs only after HasRows confirms rows exist. The (int) cast
                    // requires ISTATUS to hold an int.
                    return DataSetUtils.HasRows(notSubmittedReports) && notSubmittedReports.Rows.Cast<DataRow>().Any(r => (int)r["ISTATUS"] == 0);
                }).RunInStatusBar("Проверка отчетов...");

                if (hasData)
                {
                    await _plannerTasks.ShowNotSubmittedReportsAsync(DataSource, cancellationToken);
                }
            }
            catch (Exception e)
            {
                Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, e.Message, e);
            }
        }
    }
}
