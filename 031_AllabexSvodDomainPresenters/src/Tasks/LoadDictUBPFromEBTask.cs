/*
 * Scheduled server job that delegates a single registry import to the open-budget task helper for
 * the current data source. Afterwards the helper's result text and result type become the task's
 * own outcome unchanged, so success or failure is decided entirely by the helper. There is no
 * validation or option lookup before the call.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainPresenters.Tasks;

namespace Allabex.Svod.DomainPresenters.Tasks;

[TaskScheduler("LoadDictUBPFromEB",
    "Импорт справочника \"Реестр участников бюджетного процесса, а также юридических лиц, не являющихся участниками бюджетного процесса\" с ЕПБС РФ \"Электронный бюджет\"",
    "Импорт справочника \"Реестр участников бюджетного процесса, а также юридических лиц, не являющихся участниками бюджетного процесса\" с Единого Портала Бюджетной Системы Российской Федерации \"Электронный бюджет\"",
    new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
public class LoadDictUBPFromEBTask : SvodSchedulerTask<ServerJobSettings>
{
    private readonly OpenBudgetTasks _openBudgetTasks;

    public LoadDictUBPFromEBTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, OpenBudgetTasks openBudgetTasks)
        : base(deps)
    {
        _openBudgetTasks = openBudgetTasks;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // Cancellation is the only named argument, so the helper's other optional parameters keep
        // their defaults.
        var result = await _openBudgetTasks.LoadDictUBPFromEBAsync(DataSource, cancellationToken: cancellationToken).ConfigureAwait(false);
        TaskState.ResultText = result.ResultText;
        TaskState.ResultType = result.ResultType;
    }
}
