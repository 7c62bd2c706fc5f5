/*
 * Scheduled server job that reads two options for the current data source, a service URL and a
 * page size. It then passes both to the open-budget helper's import and reports the helper's
 * outcome as the task result. A blank or missing URL stops the run with an error before any import
 * starts. The attribute sets Visible to false, unlike the neighbouring import jobs.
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

[TaskScheduler("LoadFAIPFromEB",
    "Импорт справочника \"Перечень объектов ФАИП\" с ЕПБС РФ \"Электронный бюджет\"",
    "Импорт справочника \"Перечень объектов ФАИП\" с Единого Портала Бюджетной Системы Российской Федерации \"Электронный бюджет\"",
    new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false,
    Visible = false)]
public class LoadFAIPFromEBTask : SvodSchedulerTask<ServerJobSettings>
{
    private readonly OptionsLoader _optionsLoader;
    private readonly OpenBudgetTasks _openBudgetTasks;

    public LoadFAIPFromEBTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, OptionsLoader optionsLoader, OpenBudgetTasks openBudgetTasks)
        : base(deps)
    {
        _optionsLoader = optionsLoader;
        _openBudgetTasks = openBudgetTasks;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // Option codes are local constants, and both are requested in one GetOptionsAsync call.
        const string REFERENCE_URL = "EOD_EB_FAIP_URL";
        const string REFERENCE_PAGE_SIZE = "EOD_EB_FAIP_PAGE_SIZE";

        string[] optionCodes = {REFERENCE_URL, REFERENCE_PAGE_SIZE};
        SvodOptions options = await _optionsLoader.GetOptionsAsync(DataSource, optionCodes).ConfigureAwait(false);
        // The empty default means an absent option and an empty value both reach the error branch
        // below.
        string url = options.GetString(REFERENCE_URL, "");
        if (string.IsNullOrEmpty(url))
        {
            TaskState.ResultText =
                "Не указано значение настройки \"Электронный обмен\\Электронный Бюджет\\Перечень объектов ФАИП\\Адрес сервиса\"";
            TaskState.ResultType = TaskResultType.Error;
            return;
        }
        // 1000 is the default handed to GetValue, used when no page size is stored.
        int pageSize = options.GetValue(REFERENCE_PAGE_SIZE, 1000);
        var result = await _openBudgetTasks.LoadFAIPFromEBAsync(DataSource, url, pageSize, cancellationToken: cancellationToken).ConfigureAwait(false);
        TaskState.ResultText = result.ResultText;
        TaskState.ResultType = result.ResultType;
    }
}
