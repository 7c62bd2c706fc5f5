/*
 * A Quartz job that runs LoadData for each format that SupportFormat enables, logging when it
 * starts and finishes.
 */
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.UpdateData;
using Quartz;

namespace Allabex.ServiceFias.Jobs
{
    /// <summary>
    /// Quartz never runs two executions of this job detail at once.
    /// </summary>
    [DisallowConcurrentExecution]
    public class LoadFias(LoadData loadData) : IJob
    {
        public async Task Execute(IJobExecutionContext context)
        {
            LogFiles.Logger.Info("Запуск задачи по обновлению БД");

            if (ParametersConfig.SupportFormat == 1)
                await loadData.StartAsync(FiasType.Fias, context.CancellationToken);
            else if (ParametersConfig.SupportFormat == 2)
                await loadData.StartAsync(FiasType.Gar, context.CancellationToken);
            else
            {
                // GAR loads first, then FIAS, one after the other, with the same cancellation
                // token.
                await loadData.StartAsync(FiasType.Gar, context.CancellationToken);
                await loadData.StartAsync(FiasType.Fias, context.CancellationToken);
            }
            LogFiles.Logger.Info("Задача по обновлению БД завершена");
        }
    }
}
