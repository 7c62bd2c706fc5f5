/*
 * Scheduled server job that updates the budget tree through a three-step chain: budget dictionary
 * import, registry import, then a budget-tree sync. Each step runs only if the previous import
 * reported Success. After a sync without error, the job runs a query for each row of the sync
 * output's second table. Unless the sync reports an error, the task result is the last import
 * result. After a full run this is the registry import's outcome, not the sync's.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.Utils.Structures;
using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.DomainPresenters.Tasks;

[TaskScheduler("UpdateBudgetTreeFromEB",
    "Обновление дерева организаций и бюджетов с ЕПБС РФ \"Электронный бюджет\"",
    "Обновление дерева организаций и бюджетов с Единого Портала Бюджетной Системы Российской Федерации \"Электронный бюджет\"",
    new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
public class UpdateBudgetTreeFromEBTask : SvodSchedulerTask<ServerJobSettings>
{
    private readonly LoadDataProxy _loadDataProxy;
    private readonly OpenBudgetTasks _openBudgetTasks;

    public UpdateBudgetTreeFromEBTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, LoadDataProxy loadDataProxy, OpenBudgetTasks openBudgetTasks)
        : base(deps)
    {
        _loadDataProxy = loadDataProxy;
        _openBudgetTasks = openBudgetTasks;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        var result = await _openBudgetTasks.LoadDictBudgetsFromEBAsync(DataSource, cancellationToken: cancellationToken).ConfigureAwait(false);

        // When this import fails, the later steps are skipped and its result is reported at the
        // end.
        if (result.ResultType == TaskResultType.Success)
        {
            result = await _openBudgetTasks.LoadDictUBPFromEBAsync(DataSource, cancellationToken: cancellationToken).ConfigureAwait(false);

            if (result.ResultType == TaskResultType.Success)
            {
                var saveResult = await SaveDataModel2.SyncBudgetTreeFromEBudgetServiceAsync(DataSource, cancellationToken).ConfigureAwait(false);
                // A null sync result skips both the error check and the per-budget queries, and
                // the registry import's result still stands.
                if (saveResult != null)
                {
                    // A nonzero ErrorID reports the sync protocol as the error and returns,
                    // bypassing the final copy below.
                    if (saveResult.ErrorID != 0)
                    {
                        TaskState.ResultText = saveResult.FullSaveResultProtocol.Protocol;
                        TaskState.ResultType = TaskResultType.Error;
                        return;
                    }

                    // The second table is read only if the output set has more than one table.
                    // With no output set, nothing runs.
                    if (saveResult.OutputDataSet?.Tables is {Count: > 1})
                    {
                        foreach (System.Data.DataRow budgetRow in saveResult.OutputDataSet.Tables[1].Rows)
                        {
                            // The row's "code" value is passed as both the second and third
                            // argument.
                            await _loadDataProxy.ExecuteQueryAsync(DataSource, budgetRow["code"].ToString(), budgetRow["code"].ToString(), cancellationToken)
                                                .ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        // Reached on failure of either import or after a sync without error, and reports the
        // latest import result.
        TaskState.ResultText = result.ResultText;
        TaskState.ResultType = result.ResultType;
    }
}
