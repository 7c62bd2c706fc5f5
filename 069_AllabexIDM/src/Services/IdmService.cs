/*
 * Drives the IDM event pool end to end. StartAsync keeps the health check it is given, reports
 * Degraded when the service is disabled, and otherwise retries PrepareServiceAsync every minute
 * until every start check passes; then the main loop ticks once a second and, every
 * IterationInterval ticks, fetches a batch of waiting events. Each event is dispatched by type to
 * IAuthenticationProvider and its result is written back through the adapter before the next one.
 * The Initialized flag, set by PrepareServiceAsync and cleared by StopAsync, is what the hosted
 * services check before calling SyncWithIdAsync and CleanTempLinksAsync. The health check object
 * is updated by start-up and the loop and read by GetStatusAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Allabex.AuthenticationService.Common.Enums;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IDM.Adapters;
using Allabex.IDM.Configuration;
using Allabex.IDM.Exceptions;
using Allabex.IDM.HealthCheck;
using Allabex.IDM.Models.Entities;
using Allabex.IDM.Models.Enums;
using Allabex.IDM.Utils;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Logging;
using MailClient = Allabex.IDM.Model.MailClient;
using MailRequest = Allabex.IDM.Model.MailRequest;

namespace Allabex.IDM.Services;

/// <summary>
/// Processes the event pool of the IDM database (the application's database, SqlClientSettings)
/// against the identity service: creates, updates, blocks and deletes accounts and sends the
/// invitation e-mails of new ones. Settings: section "IdmService" (IdmSettings) with its
/// "ServiceIdSettings" subsection.
/// </summary>
public class IdmService : IIdmService
{
    /// <summary>
    /// One iteration of the main loop; the pool is processed every IterationInterval iterations.
    /// </summary>
    private const int ITERATION_DELAY_MS = 1000;

    /// <summary>
    /// Wait before the start checks are repeated after a failure.
    /// </summary>
    private const int PREPARE_RETRY_DELAY_MS = 60000;

    /// <summary>
    /// Timeout handed to MailClient.CheckConnection during the start checks.
    /// </summary>
    private const int MAIL_CHECK_TIMEOUT_MS = 30000;
    /// <summary>
    /// Batch size when EventPoolBatchLimit is 0 or less.
    /// </summary>
    private const int DEFAULT_BATCH_LIMIT = 100;

    private readonly IConfiguration m_configuration;
    private readonly SqlClientSettings m_sqlClientSettings;
    private readonly IIdmAdapter m_adapter;
    private readonly IAuthenticationProvider m_authenticationProvider;
    private readonly ILogger<IdmService> m_logger;

    /// <summary>
    /// Set by StartAsync; until then it is null, which GetStatusAsync allows for.
    /// </summary>
    private IdmServiceHealthCheck m_healthCheck;

    public IdmService(IConfiguration configuration, SqlClientSettings sqlClientSettings, IIdmAdapter adapter,
        IAuthenticationProvider authenticationProvider, ILogger<IdmService> logger)
    {
        m_configuration = configuration;
        m_sqlClientSettings = sqlClientSettings;
        m_adapter = adapter;
        m_authenticationProvider = authenticationProvider;
        m_logger = logger;
    }

    public bool Initialized { get; private set; }

    private ConnectionSettings ConnectionSettings => m_sqlClientSettings.ConnectionSettings;

    /// <summary>
    /// A missing section gives a fresh IdmSettings, so callers never receive null.
    /// </summary>
    private IdmSettings GetSettings() => m_configuration.GetSection(IdmUtils.IDM_CONFIG_SECTION_NAME).Get<IdmSettings>() ?? new IdmSettings();

    /// <summary>
    /// May be null when the subsection is absent; CheckSettings and NotifyUserAsync both use ?. on
    /// it.
    /// </summary>
    private ServiceIdSettings GetServiceIdSettings() =>
        m_configuration.GetSection($"{IdmUtils.IDM_CONFIG_SECTION_NAME}:{nameof(ServiceIdSettings)}").Get<ServiceIdSettings>();

    public async Task StartAsync(IdmServiceHealthCheck healthCheck, CancellationToken cancellationToken)
    {
        m_healthCheck = healthCheck;
        healthCheck.Reset();
        var settings = GetSettings();
        healthCheck.Enabled = settings.Enabled;
        if (!settings.Enabled)
        {
            // Disabled is reported as Degraded, not Unhealthy, and Initialized stays false, so the
            // hosted jobs keep waiting.
            healthCheck.HealthStatus = HealthStatus.Degraded;
            return;
        }

        // Retries the checks every 60 s; on cancellation Task.Delay throws, ending StartAsync with
        // that exception.
        while (!cancellationToken.IsCancellationRequested && !await PrepareServiceAsync(settings, healthCheck, cancellationToken))
        {
            await Task.Delay(PREPARE_RETRY_DELAY_MS, cancellationToken);
        }

        // Reached after a successful check, or when the token was cancelled first, in which case
        // the loop's condition is false at once and it returns.
        await StartMainLoopAsync(settings, healthCheck, cancellationToken);
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        // Only clears the flag; the main loop itself stops through the token given to StartAsync.
        Initialized = false;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Checks the settings, the database, the service token and the mail server; each result goes
    /// to the health check, which turns Healthy only when all pass.
    /// </summary>
    private async Task<bool> PrepareServiceAsync(IdmSettings settings, IdmServiceHealthCheck healthCheck, CancellationToken cancellationToken)
    {
        // Reset on every attempt so results from a previous failed attempt do not carry over.
        healthCheck.Reset();
        try
        {
            // A settings failure does not stop the later checks, so one attempt reports every
            // problem at once.
            healthCheck.CorrectSettings = CheckSettings(settings);

            m_logger.LogInformation(LocalizableResources.IdmService_CheckConnectionsAsync__IDM__Проверка_соединения_с_базой_IDM);
            // CheckAsync turns an exception into false and stores it on the health check.
            healthCheck.DbConnectionCheck = await CheckAsync(() => m_adapter.CheckConnectionAsync(ConnectionSettings, cancellationToken), healthCheck);

            // A false answer is converted into an exception so that CheckAsync logs and records a
            // message for it.
            healthCheck.KsIdConnectionCheck = await CheckAsync(async () =>
            {
                if (!await m_authenticationProvider.CheckConnection(cancellationToken))
                {
                    throw new IdmException(LocalizableResources.IdmService_CheckConnectionsAsync__IDM__Не_удалось_получить_токен_сервиса_идентификации);
                }
            }, healthCheck);

            // The && skips the mail check when the settings are wrong, since the mail host or port
            // may be missing.
            healthCheck.MailConnectionCheck = healthCheck.CorrectSettings &&
                await new MailClient(settings.MailSettings, m_logger).CheckConnection(MAIL_CHECK_TIMEOUT_MS, cancellationToken);
        }
        catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
        {
            // Exceptions not caught by CheckAsync, e.g. from MailClient, land here; flags not yet
            // assigned keep their reset values.
            m_logger.LogError(ex, LocalizableResources.IdmService_PrepareService_Ошибка_инициализации_сервиса);
            healthCheck.Exception = ex;
        }

        // For example, database and token fine but mail unreachable gives false, Unhealthy, and a
        // retry in 60 s.
        Initialized = healthCheck.CorrectSettings && healthCheck.DbConnectionCheck && healthCheck.KsIdConnectionCheck && healthCheck.MailConnectionCheck;
        healthCheck.HealthStatus = Initialized ? HealthStatus.Healthy : HealthStatus.Unhealthy;
        if (!Initialized)
        {
            m_logger.LogError("{Description}", healthCheck.Description);
        }
        return Initialized;
    }

    private bool CheckSettings(IdmSettings settings)
    {
        var result = true;
        // Host must be non-empty and port positive; a port of 0 fails the check.
        if (string.IsNullOrEmpty(settings.MailSettings?.Host) || settings.MailSettings.Port <= 0)
        {
            m_logger.LogError(LocalizableResources.IdmService_CheckSettings__IDM__Секция__0__MailSettings_не_заполнена, IdmUtils.IDM_CONFIG_SECTION_NAME);
            result = false;
        }
        if (string.IsNullOrEmpty(GetServiceIdSettings()?.Address))
        {
            m_logger.LogError(LocalizableResources.IdmService_CheckSettings__IDM__Секция__0__ServiceIdSettings_не_заполнена, IdmUtils.IDM_CONFIG_SECTION_NAME);
            result = false;
        }
        return result;
    }

    private async Task<bool> CheckAsync(Func<Task> check, IdmServiceHealthCheck healthCheck)
    {
        try
        {
            await check();
            return true;
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, ex.Message);
            healthCheck.Exception = ex;
            return false;
        }
    }

    private async Task StartMainLoopAsync(IdmSettings settings, IdmServiceHealthCheck healthCheck, CancellationToken cancellationToken)
    {
        // Math.Max makes 0 or negative mean every tick; with IterationInterval 5 the pool is
        // processed at ticks 0, 5, 10, roughly every 5 s plus processing time.
        var interval = Math.Max(settings.IterationInterval, 1);
        for (long iteration = 0; !cancellationToken.IsCancellationRequested; iteration++)
        {
            if (iteration % interval == 0)
            {
                try
                {
                    await ProcessEventsPoolAsync(settings, cancellationToken);
                    // A successful pass clears an earlier error; pool errors only degrade the
                    // status, they never make it Unhealthy.
                    healthCheck.Exception = null;
                    healthCheck.HealthStatus = HealthStatus.Healthy;
                }
                catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
                {
                    m_logger.LogError(ex, LocalizableResources.IdmService_StartMainLoopAsync__IDM__Ошибка_при_обработке_пула_событий);
                    healthCheck.Description = ex.Message;
                    healthCheck.Exception = ex;
                    healthCheck.HealthStatus = HealthStatus.Degraded;
                }
            }

            // The wait follows the processing, so one tick lasts its processing time plus 1 s.
            await Task.Delay(ITERATION_DELAY_MS, cancellationToken);
        }
    }

    private async Task ProcessEventsPoolAsync(IdmSettings settings, CancellationToken cancellationToken)
    {
        List<EventInfo> events;
        try
        {
            events = await m_adapter.GetEventsAsync(ConnectionSettings, settings.EventPoolBatchLimit > 0 ? settings.EventPoolBatchLimit : DEFAULT_BATCH_LIMIT, cancellationToken);
        }
        catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
        {
            // Fetch errors are wrapped and rethrown to the main loop, which marks the service
            // Degraded.
            throw new IdmException(LocalizableResources.IdmService_ProcessIdmPoolAsync_Ошибка_при_получении_данных_пула_событий_IDM, ex);
        }

        // An empty batch needs neither the token check nor any writes.
        if (events.Count == 0)
        {
            return;
        }

        // Without the service token no event can go through: all of them wait for IdSync.
        string tokenError = null;
        // Only IdmException is caught here; any other error goes up to the main loop before
        // anything is written, so the whole batch keeps a null status and is fetched again.
        try
        {
            if (!await m_authenticationProvider.CheckConnection(cancellationToken))
            {
                tokenError = LocalizableResources.IdmService_CheckConnectionsAsync__IDM__Не_удалось_получить_токен_сервиса_идентификации;
            }
        }
        catch (IdmException ex)
        {
            tokenError = ex.Message;
        }

        // Results are stored one event at a time, so if a write throws midway, the events still
        // unwritten stay waiting and return in the next batch.
        foreach (var idmEvent in events)
        {
            if (tokenError != null)
            {
                // Rows marked error_sid are the ones SyncWithIdAsync later puts back to wait.
                idmEvent.Status = RequestStatus.error_sid;
                idmEvent.ErrorMsg = tokenError;
            }
            else
            {
                await ProcessEventAsync(settings, idmEvent, cancellationToken);
            }

            await m_adapter.SetEventResultAsync(ConnectionSettings, idmEvent, cancellationToken);
        }
    }

    private async Task ProcessEventAsync(IdmSettings settings, EventInfo idmEvent, CancellationToken cancellationToken)
    {
        try
        {
            // An event failing IsValid is not dispatched; whatever Status and ErrorMsg it holds
            // are stored by the caller.
            if (!idmEvent.IsValid())
            {
                return;
            }

            switch (idmEvent.EventType)
            {
                case IdmEventType.create_user:
                    await EventPoolCreateAccountAsync(settings, idmEvent, cancellationToken);
                    break;
                case IdmEventType.update_user:
                    await m_authenticationProvider.UpdateUserAsync(idmEvent.User.ToKsIdUser(), UpdateType.UserData, cancellationToken);
                    break;
                case IdmEventType.block_user:
                case IdmEventType.unblock_user:
                    await m_authenticationProvider.DisableUserAsync(idmEvent.User.Login, idmEvent.EventType == IdmEventType.block_user, cancellationToken);
                    break;
                case IdmEventType.delete_user:
                    await m_authenticationProvider.DeleteUserAsync(idmEvent.User.Login, cancellationToken);
                    break;
                // Includes events whose name did not parse and became unknown; the raw name goes
                // into the message and SetSuccess is skipped.
                default:
                    idmEvent.Status = RequestStatus.error;
                    idmEvent.ErrorMsg = string.Format(LocalizableResources.IdmService_ProcessEventsPoolAsync_Неизвестное_событие___0_, idmEvent.EventTypeName);
                    return;
            }

            // Reached only when the handler returned without throwing.
            idmEvent.SetSuccess();
        }
        catch (IdmException ex)
        {
            // IdmException marks an expected failure (error, 503) and is not logged; any other
            // exception is logged and stored as error_fatal, and during cancellation it
            // propagates.
            idmEvent.Status = RequestStatus.error;
            idmEvent.ErrorMsg = ex.Message;
        }
        catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
        {
            m_logger.LogError(ex, ex.Message);
            idmEvent.Status = RequestStatus.error_fatal;
            idmEvent.ErrorMsg = ex.Message;
        }
    }

    private async Task EventPoolCreateAccountAsync(IdmSettings settings, EventInfo idmEvent, CancellationToken cancellationToken)
    {
        m_logger.LogInformation(LocalizableResources.IdmService_EventPoolCreateAccountAsync_, idmEvent.User.Login);

        var response = await m_authenticationProvider.CreateUserAsync(idmEvent.User.ToKsIdUser(), cancellationToken);
        if (response.IsError)
        {
            // 409 Conflict reads as the user already existing; any other error message includes
            // the provider's message.
            throw new IdmException(response.Code == (int)HttpStatusCode.Conflict
                ? LocalizableResources.IdmService_CreateKsIdAccountAsync_Пользователь_уже_существует
                : $"{LocalizableResources.IdmService_CreateKsIdAccountAsync_Не_удалось_создать_пользователя_на_KSID}: {response.Message}");
        }

        // Only the first result item counts; a null or empty result gives a null status, which
        // fails the Success check below.
        var status = response.Result?.FirstOrDefault()?.Status;
        if (status == UserUpdateStatus.Reserved)
        {
            throw new IdmException(LocalizableResources.IdmService_CreateKsIdAccountAsync_Пользователь_уже_существует);
        }
        if (status != UserUpdateStatus.Success)
        {
            throw new IdmException(LocalizableResources.IdmService_CreateKsIdAccountAsync_Не_удалось_создать_пользователя_на_KSID);
        }

        // Set before the invitation is sent, so a mail failure still records that the account
        // exists.
        idmEvent.AccountCreated = true;

        // An account made without a password is activated by the user through the link of the
        // invitation e-mail.
        if (idmEvent.IsActivationRequired() && string.IsNullOrEmpty(idmEvent.User.Password) && !string.IsNullOrEmpty(idmEvent.User.Email))
        {
            await NotifyUserAsync(settings, idmEvent, cancellationToken);
        }
    }

    /// <summary>
    /// Sends the invitation e-mail with a temporary link for setting the password.
    /// </summary>
    private async Task NotifyUserAsync(IdmSettings settings, EventInfo idmEvent, CancellationToken cancellationToken)
    {
        var user = idmEvent.User;
        // The lifetime is read for each invitation, so a changed setting applies to the next mail.
        var lifetimeHours = await m_adapter.GetTempLinkLifetimeAsync(ConnectionSettings, cancellationToken);
        var tempLink = await m_adapter.CreateTempLinkAsync(ConnectionSettings, user.Login, lifetimeHours, cancellationToken);
        // The adapter returns null when the database key of the new link is not an int.
        if (tempLink == null)
        {
            throw new IdmException(LocalizableResources.IdmService_NotifyUserAsync_Не_удалось_создать_временную_ссылку_для_регистрации);
        }

        var server = settings.BaseUrl ?? string.Empty;
        // TrimEnd drops a trailing slash of BaseUrl so the path is not doubled; a null BaseUrl
        // gives a relative link. The hash is URL-encoded so any reserved characters in it survive.
        var setPasswordLink = $"{server.TrimEnd('/')}/Account/SetPassword/{WebUtility.UrlEncode(tempLink.Hash)}";
        var body = MailBodyGenerator.GetInvitationMailBody(user.FIO, user.Login, user.Email, setPasswordLink, server,
            GetServiceIdSettings()?.ClientId, settings.PasswordRecoveryEndpoint, $"{lifetimeHours} ч.");

        // Only Item1 of the generated pair is used as the mail body.
        var response = await new MailClient(settings.MailSettings, m_logger).SendEmailAsync(new MailRequest
        {
            ToEmail = user.Email,
            Subject = MailBodyGenerator.SET_PASSWORD_MAIL_SUBJECT,
            Body = body.Item1
        }, cancellationToken);

        // A null response marks the event error_notify, while AccountCreated stays true.
        if (response == null)
        {
            idmEvent.Status = RequestStatus.error_notify;
            idmEvent.ErrorMsg = $"Не удалось отправить письмо на адрес {user.Email}";
        }
    }

    public async Task<IdmServiceStatus> GetStatusAsync(CancellationToken cancellationToken = default)
    {
        var settings = GetSettings();
        return new IdmServiceStatus
        {
            Enabled = settings.Enabled,
            Initialized = Initialized,
            HealthStatus = m_healthCheck?.HealthStatus.ToString(),
            Description = m_healthCheck == null || m_healthCheck.HealthStatus == HealthStatus.Healthy ? null : m_healthCheck.Description,
            Events = await m_adapter.GetEventStatisticsAsync(ConnectionSettings, cancellationToken)
        };
    }

    public async Task<List<IdmUser>> GetUsersWithExpiredPwdAsync(CancellationToken cancellationToken)
    {
        var users = await m_adapter.GetUsersWithExpiredPwdAsync(ConnectionSettings, cancellationToken);
        // The provider is called only when some users were found.
        if (users.Count > 0)
        {
            await m_authenticationProvider.SendUsersWithExpiredPwdAsync(users.Select(u => u.ToKsIdUser()).ToList(), cancellationToken);
        }
        return users;
    }

    public async Task<int> SyncWithIdAsync(CancellationToken cancellationToken)
    {
        // Events are put back only when a service token can be had; otherwise the exception makes
        // the IdSync job report Unhealthy.
        if (!await m_authenticationProvider.CheckConnection(cancellationToken))
        {
            throw new IdmException(LocalizableResources.IdmService_CheckConnectionsAsync__IDM__Не_удалось_получить_токен_сервиса_идентификации);
        }
        return await m_adapter.ResetEventsAsync(ConnectionSettings, RequestStatus.error_sid, cancellationToken);
    }

    public Task<int> CleanTempLinksAsync(CancellationToken cancellationToken)
    {
        return m_adapter.DeleteExpiredTempLinksAsync(ConnectionSettings, cancellationToken);
    }
}
