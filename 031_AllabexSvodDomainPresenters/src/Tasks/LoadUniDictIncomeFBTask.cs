/*
 * Scheduled server job that fetches the service URL and page size from the options of the current
 * data source. If the URL is blank it records an error naming the missing setting and returns.
 * Otherwise it runs the shared universal-dictionary import under a fixed dictionary name and
 * copies that call's result text and type onto the task state.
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

[TaskScheduler("LoadUniDictIncomeFB",
    "Импорт справочника \"Доходы_ЕПБС\" с ЕПБС РФ \"Электронный бюджет\"",
    "Импорт справочника \"Доходы_ЕПБС\" с Единого Портала Бюджетной Системы Российской Федерации \"Электронный бюджет\"",
    new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
public class LoadUniDictIncomeFBTask : SvodSchedulerTask<ServerJobSettings>
{
    private readonly OptionsLoader _optionsLoader;
    private readonly OpenBudgetTasks _openBudgetTasks;

    public LoadUniDictIncomeFBTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, OptionsLoader optionsLoader, OpenBudgetTasks openBudgetTasks)
        : base(deps)
    {
        _optionsLoader = optionsLoader;
        _openBudgetTasks = openBudgetTasks;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // Both option codes are fetched together by one loader call below.
        const string REFERENCE_URL = "EOD_EB_DICT_INCOMEFB_URL";
        const string REFERENCE_PAGE_SIZE = "EOD_EB_DICT_INCOMEFB_PAGE_SIZE";

        string[] optionCodes = {REFERENCE_URL, REFERENCE_PAGE_SIZE};
        SvodOptions options = await _optionsLoader.GetOptionsAsync(DataSource, optionCodes).ConfigureAwait(false);
        // The empty default routes both an unset and an empty option into the error branch.
        string url = options.GetString(REFERENCE_URL, "");
        if (string.IsNullOrEmpty(url))
        {
            TaskState.ResultText =
                "Не указано значение настройки \"Электронный обмен\\Электронный Бюджет\\Классификация доходов федерального бюджета, бюджетов государственных внебюджетных фондов РФ\\Адрес сервиса для получения справочника\"";
            TaskState.ResultType = TaskResultType.Error;
            return;
        }
        // When the page-size option is absent, the default passed here is 1000.
        int pageSize = options.GetValue(REFERENCE_PAGE_SIZE, 1000);
        // The same shared import serves several jobs; only the dictionary name, URL and page size
        // differ.
        var result = await _openBudgetTasks.LoadUniDictFromEBAsync(DataSource, "Доходы_ЕПБС", url, pageSize, cancellationToken).ConfigureAwait(false);
        TaskState.ResultText = result.ResultText;
        TaskState.ResultType = result.ResultType;
    }
}
