/*
 * Runs as a hosted background loop that, on a fixed interval, asks IIdmService.SyncWithIdAsync to
 * put events that failed with error_sid back into the pool, logging how many went back. Until the
 * IDM service reports Initialized it polls once a second without syncing. Each pass records its
 * outcome on IdSyncHealthCheck, and the loop ends when the host's stopping token is cancelled.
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
    /// Every IdSyncInterval minutes, once the IDM service has started, puts the events that failed
    /// on the identity service's authorization back to wait when the service can be reached again.
    /// </summary>
    public class IdSyncHostedService : BackgroundService
    {
        /// <summary>
        /// Poll period while the IDM service has not yet started.
        /// </summary>
        private const int WAIT_START_MS = 1000;

        private readonly IIdmService m_idmService;
        private readonly IConfiguration m_configuration;
        private readonly IdSyncHealthCheck m_healthCheck;
        private readonly ILogger<IdSyncHostedService> m_logger;

        public IdSyncHostedService(IIdmService idmService, IConfiguration configuration, IdSyncHealthCheck healthCheck, ILogger<IdSyncHostedService> logger)
        {
            m_idmService = idmService;
            m_configuration = configuration;
            m_healthCheck = healthCheck;
            m_logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Settings are read once, so a later change of IdSyncInterval does not reach the
            // running loop.
            var settings = m_configuration.GetSection(IdmUtils.IDM_CONFIG_SECTION_NAME).Get<IdmSettings>();
            if (settings == null || !settings.Enabled || settings.IdSyncInterval <= 0)
            {
                // With sync disabled or no positive interval the method ends at once and reports
                // Healthy, so a job that is switched off does not show as failing.
                m_healthCheck.HealthStatus = HealthStatus.Healthy;
                return;
            }

            while (!stoppingToken.IsCancellationRequested)
            {
                // Initialized also turns false after IIdmService.StopAsync, which sends this loop
                // back to polling.
                if (!m_idmService.Initialized)
                {
                    await Task.Delay(WAIT_START_MS, stoppingToken);
                    continue;
                }

                // The when filter on the catch lets exceptions raised during cancellation escape,
                // so stopping ends the loop instead of being recorded as an unhealthy pass.
                try
                {
                    var count = await m_idmService.SyncWithIdAsync(stoppingToken);
                    m_logger.LogInformation("[IDM.IdSync] Возвращено в пул событий: {Count}", count);
                    m_healthCheck.Exception = null;
                    m_healthCheck.HealthStatus = HealthStatus.Healthy;
                }
                catch (Exception ex) when (!stoppingToken.IsCancellationRequested)
                {
                    m_healthCheck.Exception = ex;
                    m_healthCheck.HealthStatus = HealthStatus.Unhealthy;
                    m_logger.LogError(ex, "[IDM.IdSync] Ошибка синхронизации с сервисом идентификации");
                }

                // IdSyncInterval multiplied by IdmUtils.MIL_SECOND_IN_MIN is the delay handed to
                // Task.Delay; it follows success and failure alike, so a failed pass is retried
                // only after a full interval.
                await Task.Delay(settings.IdSyncInterval * IdmUtils.MIL_SECOND_IN_MIN, stoppingToken);
            }
        }
    }
}
