/*
 * Runs a hosted background loop that periodically purges the document-list cache. StartAsync first
 * initializes the shared cache service and only launches the loop when that succeeds and a
 * schedule is configured, either a non-zero Interval or at least one daily time. ExecuteAsync asks
 * a scoped scheduler for the next delay, waits and then calls CleanAsync, repeating until stopped.
 * CleanAsync chooses how old entries may be, removes expired ones and, on the daily schedule only,
 * also cleans the cache database. Failures in one pass are logged and the loop continues, while
 * failures in the scheduler or the wait end the loop.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Allabex.DbClient;
using Allabex.DbClient.Caching;
using Allabex.DbClient.DataSchema;
using Allabex.Utilities;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WorkScheduler;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.ListCache.Models;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.istCache.Services
{
    /// <summary>
    /// Фоновый сервис-убиратель кэша сервиса списка ДЗ
    /// </summary>
    public class ListCacheCleaner : BackgroundService
    {
        #region Поля

        private readonly ILogger<ListCacheCleaner> m_logger;
        private readonly IListCacheService<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> m_listCacheService;
        private readonly ListCacheSettings m_cacheSettings;
        private readonly DbAccessProvider m_dbAccessProvider;
        private readonly IServiceScopeFactory m_serviceScopeFactory;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="listCacheServiceProvider">Провайдер сервиса кэша списка</param>
        /// <param name="factory">Фабрика управляемого жизненного цикла для объектов IServiceProvider-типа</param>
        /// <param name="logger">Логгер</param>
        public ListCacheCleaner(IListCacheServiceProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listCacheServiceProvider, IServiceScopeFactory factory, ILogger<ListCacheCleaner> logger, ListCacheSettings settings, DbAccessProvider dbAccessProvider)
        {
            // The cache service is taken once here and is used both by the start-up initialization
            // and by every later cleaning pass.
            m_listCacheService = listCacheServiceProvider.GetCache("");
            m_logger = logger;
            m_cacheSettings = settings;
            m_dbAccessProvider = dbAccessProvider;
            m_serviceScopeFactory = factory;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Событие запуска сервиса
        /// </summary>
        /// <param name="cancellationToken">Токен отмены</param>
        public override async Task StartAsync(CancellationToken cancellationToken)
        {
            m_logger.LogInformation($"Служба уборки кэша запущена.");
            // Stays false if InitializeAsync throws, so a failed initialization also keeps the
            // loop from starting.
            var start = false;
            try
            {
                // The schedule is checked only after initialization returns true. With Interval 0
                // and an empty DailyAtHourAndMinute the service never runs its loop.
                start = await m_listCacheService.InitializeAsync(cancellationToken)
                    && (m_cacheSettings.Interval is not 0
                    || m_cacheSettings.DailyAtHourAndMinute.Any());
            }
            catch (Exception e)
            {
                m_logger.LogError(e, $"Служба уборки кэша");
            }

            if (start)
            {
                // Only base.StartAsync launches ExecuteAsync; when it is skipped the host keeps
                // running with no cleaning at all.
                await base.StartAsync(cancellationToken);
            }
        }

        /// <summary>
        /// Реализует логику сервиса
        /// </summary>
        /// <param name="stoppingToken">Токен отмены</param>
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            try
            {
                // The scope lives for the whole loop, so one scheduler instance computes every
                // delay.
                using var scope = m_serviceScopeFactory.CreateScope();
                var schedulerService = scope.ServiceProvider.GetRequiredService<ISchedulerService>();
                // Without the daily scheduler an empty list of times is passed, so only Interval
                // drives the delays.
                schedulerService.Initialize(m_cacheSettings.UseDailyScheduler ? m_cacheSettings.DailyAtHourAndMinute : new(), m_cacheSettings.Interval);

                while (!stoppingToken.IsCancellationRequested)
                {
                    var delay = schedulerService.GetDelay();
                    m_logger.LogInformation($"Следующая уборка кэша запланирована через " + delay.ToHumanString(true, true) + ".");
                    // A stop request during the wait throws out of Task.Delay, which leaves the
                    // loop through the catch below.
                    await Task.Delay(delay, stoppingToken);
                    // CleanAsync catches its own errors, so a failed pass does not end the loop.
                    await CleanAsync(m_cacheSettings.UseDailyScheduler, stoppingToken);
                }
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, $"Уборка кэша");
            }
        }

        /// <summary>
        /// Уборка кэша
        /// </summary>
        /// <param name="useDailyScheduler">Настроен ли интервал на определенный время суток</param>
        /// <param name="cancellationToken">Токен отмены</param>
        private async Task CleanAsync(bool useDailyScheduler, CancellationToken cancellationToken)
        {
            m_logger.LogInformation($"Уборка кэша...");

            try
            {
                // The 24-hour default is kept for every expiration mode except AbsoluteTimeout.
                var validityPeriod = TimeSpan.FromHours(24);

                // The SQL cache settings are read again on each pass rather than once at start-up.
                var sqlCacheSettings = m_cacheSettings.GetSqlCacheSettings(m_dbAccessProvider);
                switch (sqlCacheSettings.ExpirationSettings.ExpirationMode)
                {
                    case ExpirationMode.AbsoluteTimeout:
                        validityPeriod = sqlCacheSettings.ExpirationSettings.ExpirationTimeout;
                        break;

                    case ExpirationMode.DateTimeFromDb:
                        break;

                    case ExpirationMode.DateTimeFromUser:
                        break;

                    default:
                        break;
                }

                await m_listCacheService.CleanAllAsync(validityPeriod, cancellationToken);
                m_logger.LogInformation($"Уборка кэша завершена.");
                if (useDailyScheduler)
                {
                    // Runs only after CleanAllAsync has completed without throwing; an error there
                    // skips this database cleanup for the pass.
                    await m_listCacheService.CleanDbAsync(cancellationToken);
                    m_logger.LogInformation($"Очистка БД кэша завершена.");
                }
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, $"Уборка кэша");
            }
        }

        /// <summary>
        /// Событие остановки сервиса
        /// </summary>
        /// <param name="cancellationToken">Токен отмены</param>
        public override async Task StopAsync(CancellationToken cancellationToken)
        {
            m_logger.LogInformation($"Служба уборки кэша остановлена.");
            await base.StopAsync(cancellationToken);
        }

        #endregion
    }
}
