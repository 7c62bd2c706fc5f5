/*
 * Scheduled server job that follows the common option-driven import pattern for one universal
 * dictionary. It reads a URL and page-size pair for the current data source, and a blank URL ends
 * the run as an error. Otherwise it calls the shared import with a fixed dictionary name, and the
 * import's outcome becomes the task state.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.Utils.Structures.Options;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;

namespace Allabex.Svod.DomainPresenters.Tasks;

[TaskScheduler("LoadUniDictRZPR",
    "Импорт справочника \"РЗПР\" с ЕПБС РФ \"Электронный бюджет\"",
    "Импорт справочника \"РЗПР\" с Единого Портала Бюджетной Системы Российской Федерации \"Электронный бюджет\"",
    new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
public class LoadUniDictRZPRTask : SvodSchedulerTask<ServerJobSettings>
{
    private readonly OptionsLoader _optionsLoader;
    private readonly OpenBudgetTasks _openBudgetTasks;

    public LoadUniDictRZPRTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, OptionsLoader optionsLoader, OpenBudgetTasks openBudgetTasks)
        : base(deps)
    {
        _optionsLoader = optionsLoader;
        _openBudgetTasks = openBudgetTasks;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // The option codes name where this dictionary's URL and page size are stored.
        const string REFERENCE_URL = "EOD_EB_DICT_RZPR_URL";
        const string REFERENCE_PAGE_SIZE = "EOD_EB_DICT_RZPR_PAGE_SIZE";

        string[] optionCodes = {REFERENCE_URL, REFERENCE_PAGE_SIZE};
        SvodOptions options = await _optionsLoader.GetOptionsAsync(DataSource, optionCodes).ConfigureAwait(false);
        // The empty default makes an unset URL fail the same check as an empty one.
        string url = options.GetString(REFERENCE_URL, "");
        if (string.IsNullOrEmpty(url))
        {
            TaskState.ResultText =
                "Не указано значение настройки \"Электронный обмен\\Электронный Бюджет\\Перечень кодов разделов и подразделов классификации расходов бюджета\\Адрес сервиса для получения справочника\"";
            TaskState.ResultType = TaskResultType.Error;
            return;
        }
        // 1000 is used as the page size when the option has no value.
        int pageSize = options.GetValue(REFERENCE_PAGE_SIZE, 1000);
        // The literal name tells the shared import which dictionary to load.
        var result = await _openBudgetTasks.LoadUniDictFromEBAsync(DataSource, "РЗПР", url, pageSize, cancellationToken).ConfigureAwait(false);
        TaskState.ResultText = result.ResultText;
        TaskState.ResultType = result.ResultType;
    }
}
