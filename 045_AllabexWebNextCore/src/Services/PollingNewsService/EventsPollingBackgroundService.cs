/*
 * Runs a hosted background loop that pushes news events to connected clients on a schedule. The
 * scheduler is initialized with a 300-unit interval, and if that fails nothing is polled. Each
 * pass waits for the delay the scheduler returns and then reads the ids of profiles with an active
 * session. It then fetches events for each of those profiles and sends them over SignalR to that
 * profile's session groups. Cancellation ends the loop quietly, and any other exception is logged
 * and also ends it.
 */
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Results;
using Allabex.NewsService.Common.Models;
using Allabex.WebNext.Core.Models.Cache;
using Allabex.WorkScheduler.Scheduler;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Core.Services.PollingNewsService
{
    public class EventsPollingBackgroundService : BackgroundService
    {
        private readonly IActiveSessionStorage m_ActiveSessionStorage;
        private readonly IServiceScopeFactory m_ServiceScopeFactory;
        private readonly ModelProvider<NewsModel> m_ModelNewsProvider;
        private readonly IHubContext<SignalRHub> m_HubContext;

        private const int SECONDS_INTERVAL = 300;
        private readonly ILogger<EventsPollingBackgroundService> m_logger;

        public EventsPollingBackgroundService(
          IActiveSessionStorage activeSessionStorage, // хранилище профилей с открытой сессией
          IServiceScopeFactory factory,
          ModelProvider<NewsModel> modelNewsProvider, // модель для работы с новостями (с активной дата-моделью Json)
          ILoggerFactory loggerFactory,
          IHubContext<SignalRHub> hubContext)
        {
            this.m_ActiveSessionStorage = activeSessionStorage;
            this.m_ServiceScopeFactory = factory;
            this.m_ModelNewsProvider = modelNewsProvider;
            this.m_HubContext = hubContext;
            this.m_logger = loggerFactory.CreateLogger<EventsPollingBackgroundService>();
        }

        /// <summary>
        /// Опрос сервиса и отправка результата подключенным клиентам
        /// </summary>
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            try
            {
                using IServiceScope scope = m_ServiceScopeFactory.CreateScope();
                // The scope is disposed only when ExecuteAsync returns, so the scheduler and its
                // dependencies stay alive across all iterations.
                ISchedulerService scheduler = scope.ServiceProvider.GetRequiredService<ISchedulerService>();

                // Инициализируем сервис планировщика и запускаем процесс опроса внешнего сервиса
                if (scheduler.Initialize(new ScheduleSettings { Interval = SECONDS_INTERVAL }))
                {
                    // Пока не останавливается приложение
                    while (!stoppingToken.IsCancellationRequested)
                    {
                        TimeSpan delay = scheduler.GetDelay();
                        // A delay of TimeSpan.MaxValue means no further run; it stops polling
                        // instead of reaching Task.Delay, which would reject it as out of range.
                        if (delay == TimeSpan.MaxValue)
                            break;

                        m_logger.LogInformation($"Следующий опрос сервиса новостей через {delay:g}");
                        // Cancellation during the wait throws OperationCanceledException, which is
                        // caught below as a normal shutdown.
                        await Task.Delay(delay, stoppingToken);

                        // Активные профили с действующей сессией в приложении
                        var activeProfileIds = m_ActiveSessionStorage.GetActiveProfileIds();
                        // Отправляем события активным профилям
                        await PollAndBroadcastAsync(activeProfileIds, stoppingToken);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // ожидаемое исключение, при завершении приложения
            }
            catch (Exception ex)
            {
                // No retry follows, so after this the background polling is over for the life of
                // the service.
                m_logger.LogError(ex, "Произошла ошибка при опросе сервиса новостей");
            }
        }

        /// <summary>
        /// Отправка события активным сессиям
        /// </summary>
        private async Task PollAndBroadcastAsync(
          System.Collections.Generic.IReadOnlyCollection<string> activeProfiles,
          CancellationToken cancellationToken)
        {
            // Profiles are handled one after another, so a slow news call delays broadcasts to
            // every later profile; an empty collection sends nothing.
            foreach (string profile in activeProfiles)
            {
                // обращение к внешнему сервису через модель
                var model = m_ModelNewsProvider.ResolveModel(null, null, null, cancellationToken);
                // The whole ListResult is sent, not just its items, and each session id serves as
                // a SignalR group name, so every connection in those groups receives it as
                // "NewEvents".
                ListResult<UserEventsModel> events = await model.GetNewsAsync(profile, cancellationToken);
                // идентификаторы групп подключенных клиентов (сессий), связанных с профилем
                var sessionsId = m_ActiveSessionStorage.GetSessionsByProfile(profile);

                // список событий отправляем каждой сессии, связанной с конкретным профилем
                await m_HubContext.Clients
                  .Groups(sessionsId)
                  .SendAsync("NewEvents", events, cancellationToken);
            }
        }
    }
}
