/*
 * Scheduled server job that imports a universal dictionary from a configurable service address. It
 * reads the address and the page size from the current data source's options, and an empty address
 * produces an error result without calling the import. Otherwise the shared import runs with a
 * fixed dictionary name and its result text and type are copied to the task state.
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

[TaskScheduler("LoadUniDictVR",
    "Импорт справочника \"ВР\" с ЕПБС РФ \"Электронный бюджет\"",
    "Импорт справочника \"ВР\" с Единого Портала Бюджетной Системы Российской Федерации \"Электронный бюджет\"",
    new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
public class LoadUniDictVRTask : SvodSchedulerTask<ServerJobSettings>
{
    private readonly OptionsLoader _optionsLoader;
    private readonly OpenBudgetTasks _openBudgetTasks;

    public LoadUniDictVRTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, OptionsLoader optionsLoader, OpenBudgetTasks openBudgetTasks)
        : base(deps)
    {
        _optionsLoader = optionsLoader;
        _openBudgetTasks = openBudgetTasks;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // Option codes for this dictionary's address and page size.
        const string REFERENCE_URL = "EOD_EB_DICT_VR_URL";
        const string REFERENCE_PAGE_SIZE = "EOD_EB_DICT_VR_PAGE_SIZE";

        string[] optionCodes = {REFERENCE_URL, REFERENCE_PAGE_SIZE};
        SvodOptions options = await _optionsLoader.GetOptionsAsync(DataSource, optionCodes).ConfigureAwait(false);
        // The empty default means an unset option fails the check below.
        string url = options.GetString(REFERENCE_URL, "");
        if (string.IsNullOrEmpty(url))
        {
            TaskState.ResultText =
                "Не указано значение настройки \"Электронный обмен\\Электронный Бюджет\\Справочник кодов видов расходов\\Адрес сервиса для получения справочника\"";
            TaskState.ResultType = TaskResultType.Error;
            return;
        }
        // 1000 becomes the page size when none is configured.
        int pageSize = options.GetValue(REFERENCE_PAGE_SIZE, 1000);
        var result = await _openBudgetTasks.LoadUniDictFromEBAsync(DataSource, "ВР", url, pageSize, cancellationToken).ConfigureAwait(false);
        TaskState.ResultText = result.ResultText;
        TaskState.ResultType = result.ResultType;
    }
}
