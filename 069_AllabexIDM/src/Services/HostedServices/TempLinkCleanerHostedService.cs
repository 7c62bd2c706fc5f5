/*
 * Hosted background loop that periodically calls IIdmService.CleanTempLinksAsync to delete
 * temporary links whose expiry has passed, logging the number removed. It first polls once a
 * second until the IDM service is Initialized and then runs until the stopping token is cancelled,
 * writing each pass's result to IdmTempLinkCleanerHealthCheck.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.IDM.Configuration;
using Allabex.IDM.HealthCheck;
using Allabex.IDM.Utils;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Allabex.IDM.Services.HostedServices
{
    /// <summary>
    /// Every TempLinkCleanerInterval minutes, once the IDM service has started, deletes the
    /// temporary links (TLINK) whose time is over.
    /// </summary>
    public class TempLinkCleanerHostedService : BackgroundService
    {
        /// <summary>
        /// Poll period used while the IDM service has not started.
        /// </summary>
        private const int WAIT_START_MS = 1000;

        private readonly IIdmService m_idmService;
        private readonly IConfiguration m_configuration;
        private readonly IdmTempLinkCleanerHealthCheck m_healthCheck;
        private readonly ILogger<TempLinkCleanerHostedService> m_logger;

        public TempLinkCleanerHostedService(IIdmService idmService, IConfiguration configuration, IdmTempLinkCleanerHealthCheck healthCheck, ILogger<TempLinkCleanerHostedService> logger)
        {
            m_idmService = idmService;
            m_configuration = configuration;
            m_healthCheck = healthCheck;
            m_logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Read once at start; a changed TempLinkCleanerInterval takes effect only after the
            // service restarts.
            var settings = m_configuration.GetSection(IdmUtils.IDM_CONFIG_SECTION_NAME).Get<IdmSettings>();
            if (settings == null || !settings.Enabled || settings.TempLinkCleanerInterval <= 0)
            {
                // A disabled cleaner or an interval of 0 or less ends the method right away,
                // reported as Healthy rather than as a failure.
                m_healthCheck.HealthStatus = HealthStatus.Healthy;
                return;
            }

            while (!stoppingToken.IsCancellationRequested)
            {
                // Also reached after IIdmService.StopAsync clears Initialized, so cleaning pauses
                // instead of running against a stopped service.
                if (!m_idmService.Initialized)
                {
                    await Task.Delay(WAIT_START_MS, stoppingToken);
                    continue;
                }

                // Failures are recorded but do not end the loop; the when filter lets exceptions
                // thrown during cancellation propagate and finish the method.
                try
                {
                    var count = await m_idmService.CleanTempLinksAsync(stoppingToken);
                    m_logger.LogInformation("[IDM.TempLinkCleaner] Удалено временных ссылок: {Count}", count);
                    // Clearing the exception on success drops the error left by an earlier failed
                    // pass.
                    m_healthCheck.Exception = null;
                    m_healthCheck.HealthStatus = HealthStatus.Healthy;
                }
                catch (Exception ex) when (!stoppingToken.IsCancellationRequested)
                {
                    m_healthCheck.Exception = ex;
                    m_healthCheck.HealthStatus = HealthStatus.Unhealthy;
                    m_logger.LogError(ex, "[IDM.TempLinkCleaner] Ошибка очистки временных ссылок");
                }

                // The wait comes after every pass, successful or not; TempLinkCleanerInterval
                // times IdmUtils.MIL_SECOND_IN_MIN is the delay given to Task.Delay.
                await Task.Delay(settings.TempLinkCleanerInterval * IdmUtils.MIL_SECOND_IN_MIN, stoppingToken);
            }
        }
    }
}
