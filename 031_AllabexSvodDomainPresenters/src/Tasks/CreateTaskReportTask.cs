/*
 * Scheduled job that builds automatic reports for the task codes listed in its settings. It first
 * fills a data-source map, then asks the load proxy, once for each code and map entry, which
 * reports to check on start. Every returned first table is stamped with the entry's id and merged
 * into one DataSet. The planner picks the saved forms due for automatic creation from that set
 * and, if it returns any, creates them against every data source in the map. The map must be
 * filled before the loops, because they read its AllDataSources.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Utils.Utils;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;

namespace Allabex.Svod.DomainPresenters.Tasks;

[TaskScheduler("Svod.CreateTaskReport.Auto", 
                "Формирование отчетов по задаче", "Формирование отчетов по задаче", 
                new[] { typeof(ScheduledTrigger) }, 
                typeof(AutoCreateTaskReportSettings), true, null, false, false)]
public class CreateTaskReportTask : SvodSchedulerTask<AutoCreateTaskReportSettings>
{
    private readonly LoadDataProxy _loadDataProxy;
    private readonly PlannerTasks _plannerTasks;
    private readonly Func<SvodDataSourcesMap> _svodDataSourceMapFactory;

    public CreateTaskReportTask(SvodSchedulerTaskDeps<AutoCreateTaskReportSettings> deps, LoadDataProxy loadDataProxy, PlannerTasks plannerTasks, 
                                Func<SvodDataSourcesMap> svodDataSourceMapFactory)
        : base(deps)
    {
        _loadDataProxy = loadDataProxy;
        _plannerTasks = plannerTasks;
        _svodDataSourceMapFactory = svodDataSourceMapFactory;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // A null or empty setting ends the run as an error before the map is built or any query
        // runs.
        var tasksCodes = TaskSettings.Tasks;
        if (tasksCodes == null || tasksCodes.IsNullOrEmpty())
        {
            TaskState.ResultText = "Не указаны коды задач";
            TaskState.ResultType = TaskResultType.Error;
            return;
        }
        SvodDataSourcesMap dataSourceMap = _svodDataSourceMapFactory();
        await dataSourceMap.FillAsync(DataSource, cancellationToken).ConfigureAwait(false);
        var reports = new DataSet();
        // Codes are separated by ';' and trimmed at the call, so "A; B" queries "A" and "B". A
        // trailing ';' yields an empty segment, which is passed on as an empty code.
        foreach (var task in tasksCodes.Split(';'))
        {
            foreach (var ds in dataSourceMap.AllDataSources.Values)
            {
                // The call receives the main DataSource rather than ds. Each code therefore
                // produces one result per map entry, and only the LINK_DATABASE value added below
                // tells the copies apart.
                var r = await _loadDataProxy.CheckReportsOnStartAsync(DataSource, task.Trim(), cancellationToken).ConfigureAwait(false);
                // Tags the rows of the first table with the current entry's id so they keep their
                // source after the merge.
                r.Tables[0].AddColumn("LINK_DATABASE", typeof(int), ds.Id);
                reports.Merge(r);
            }
        }

        // A null result means there is nothing to create, and the creation step is skipped.
        var checkedReports = _plannerTasks.GetSavedFormsForAutoCreation(reports);
        if (checkedReports != null)
        {
            await _plannerTasks.CreateSavedFormsFromTimingAsync(dataSourceMap.AllDataSources.Values.ToList(), checkedReports, cancellationToken: cancellationToken)
                              .ConfigureAwait(false);
        }
    }
}
