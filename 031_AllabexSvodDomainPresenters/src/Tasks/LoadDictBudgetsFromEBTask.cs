/*
 * Scheduled server job that runs one dictionary import through the open-budget task helper for the
 * current data source. It then copies the helper's result text and type onto the task state, so
 * the scheduler shows whatever the helper reported. No settings or checks come before the call.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;

namespace Allabex.Svod.DomainPresenters.Tasks;

[TaskScheduler("LoadDictBudgetsFromEB",
    "Импорт справочника \"Справочник бюджетов Российской Федерации\" с ЕПБС РФ \"Электронный бюджет\"",
    "Импорт справочника \"Справочник бюджетов Российской Федерации\" с Единого Портала Бюджетной Системы Российской Федерации \"Электронный бюджет\"",
    new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
public class LoadDictBudgetsFromEBTask : SvodSchedulerTask<ServerJobSettings>
{
    private readonly OpenBudgetTasks _openBudgetTasks;

    public LoadDictBudgetsFromEBTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, OpenBudgetTasks openBudgetTasks)
        : base(deps)
    {
        _openBudgetTasks = openBudgetTasks;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // Only cancellation is passed, by name. Exceptions from the helper are not caught in this
        // method.
        var result = await _openBudgetTasks.LoadDictBudgetsFromEBAsync(DataSource, cancellationToken: cancellationToken).ConfigureAwait(false);
        TaskState.ResultText = result.ResultText;
        TaskState.ResultType = result.ResultType;
    }
}
