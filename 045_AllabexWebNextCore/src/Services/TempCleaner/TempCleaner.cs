/*
 * A hosted background service that runs temporary-file cleanup on a timer when the cleaner service
 * reports itself enabled. The first run starts immediately, and later runs follow every configured
 * period. A tick is skipped while a previous run is still executing. A failed run is logged rather
 * than allowed to escape the timer callback. Stopping halts further ticks, and disposing releases
 * the timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Services.TempCleaner
{
    public class TempCleaner : IHostedService, IDisposable
    {
        private readonly ILogger<TempCleaner> m_logger;
        private readonly ITempCleanerService m_tempCleanerService;

        private Timer m_timer;
        private static string Name => "Фоновая служба удаления временных файлов";

        public TempCleaner(ILogger<TempCleaner> logger, ITempCleanerService tempCleanerService)
        {
            m_logger = logger;
            m_tempCleanerService = tempCleanerService;
        }

        public Task StartAsync(CancellationToken stoppingToken)
        {
            if (m_tempCleanerService.Enabled)
            {
                m_logger.LogInformation("{Name} запущена.", Name);
                // A due time of zero fires the first cleanup at once on a thread-pool thread.
                // Later ticks repeat every Period.
                m_timer = new Timer(DoWork, null, TimeSpan.Zero, m_tempCleanerService.Period);
            }
            else
            {
                // When the service is disabled, no timer is created. This call only logs the
                // "disabled" status, and the null check in StopAsync skips the timer change.
                StopAsync(stoppingToken);
            }

            return Task.CompletedTask;
        }

        private void DoWork(object state)
        {
            // A tick that arrives while a previous run is still in progress is skipped; errors are logged in DoWorkAsync.
            if (m_tempCleanerService.IsExecuting)
                return;

            // The task is discarded so the timer callback returns immediately instead of blocking
            // a thread-pool thread for the whole cleanup.
            _ = DoWorkAsync();
        }

        private async Task DoWorkAsync()
        {
            try
            {
                await m_tempCleanerService.CleanAsync();
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, "{Name}: ошибка при удалении временных файлов.", Name);
            }
        }

        public Task StopAsync(CancellationToken stoppingToken)
        {
            var status = m_tempCleanerService.Enabled ? "остановлена" : "выключена";
            m_logger.LogInformation("{Name} {State}", Name, status);

            // An infinite due time stops further ticks without disposing the timer, so Dispose can
            // still release it. A run already in progress is not awaited.
            m_timer?.Change(Timeout.Infinite, 0);

            return Task.CompletedTask;
        }

        public void Dispose()
        {
            m_timer?.Dispose();
        }
    }
}
