using Quartz;

namespace Allabex.ServiceFias.Jobs
{
    /// <summary>
    /// Keeps a run that lasts longer than the 24-hour interval from overlapping the next one.
    /// </summary>
    [DisallowConcurrentExecution]
    public class LoadFias : IJob
    {
        public async Task Execute(IJobExecutionContext context)
        {
            LogFiles.Logger.Info("Запуск задачи по обновлению БД");

            LoadData loadFias = new(new FiasFormat());
            LoadData loadGar = new(new GarFormat());
            if (ParametersConfig.SupportFormat == 1)
                await loadFias.StartAsync(context.CancellationToken);
            else if (ParametersConfig.SupportFormat == 2)
                await loadGar.StartAsync(context.CancellationToken);
            else
            {
                // Both formats load one after another, GAR first, sharing the scheduler's
                // cancellation token.
                await loadGar.StartAsync(context.CancellationToken);
                await loadFias.StartAsync(context.CancellationToken);
            }
            LogFiles.Logger.Info("Задача по обновлению БД завершена");
        }
    }
}
