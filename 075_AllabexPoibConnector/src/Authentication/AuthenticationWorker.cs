using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Allabex.MQ.Core.LocalPool;
using Allabex.Poib.Connector.Dto;
using Allabex.Poib.Connector.Entities;
using Allabex.Poib.Connector.Repository;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;

namespace Allabex.Poib.Connector.Authentication;

/// <summary>
/// Класс выполнения аутентификации пользователя и последующей актуализации
/// данных его учетной записи.
/// </summary>
public class AuthenticationWorker : ILocalWorker
{
    private WorkersPool m_workersPool;
    private PoibClient m_poibClient;
    private IRepository<Account> m_accountRepository;
    private IMemoryCache m_memoryCache;
    private ILogger<AuthenticationWorker> m_logger;

    /// <summary>
    /// Время актуализации учетных данных пользователя ПОИБ
    /// в сессионом кэше БД, сек.
    /// </summary>
    private const int ACCOUNT_EXPIRATION_SEC = 300;
    
    /// <summary>
    /// Время задержки от первого receive события до обработки.
    /// </summary>
    private const int WAITING_SEC = 60;

    private readonly
        ConcurrentDictionary<string, bool> m_signInProcesses = new ();
    
    private readonly
        ConcurrentDictionary<string, bool> m_handlingProcesses = new ();

    private readonly
    ConcurrentDictionary<string, bool> m_waitingProcesses = new ();

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="workersPool"> Пул локальных фоновых обработчиков.</param>
    /// <param name="poibClient"> Клиент сервиса профилей ПОИБ.</param>
    /// <param name="accountRepository"> Репозиторий наборов учетных данных.</param>
    /// <param name="memoryCache"> Кэш в памяти.</param>
    /// <param name="logger"> Журнал событий.</param>
    public AuthenticationWorker(
        WorkersPool workersPool,
        PoibClient poibClient,
        IRepository<Account> accountRepository,
        IMemoryCache memoryCache, 
        ILogger<AuthenticationWorker> logger)
    {
        m_workersPool = workersPool;
        m_poibClient = poibClient;
        m_accountRepository = accountRepository;
        m_memoryCache = memoryCache;
        m_logger = logger;
    }
    
    /// <summary>
    /// Блокирует аутентификацию пользователя в сессиии по uuid.
    /// </summary>
    /// <param name="uuid"> Uuid профиля пользователя.</param>
    public bool LockSignIn(string uuid)
    {
        return m_signInProcesses.TryAdd(uuid, true);
    }
    
    /// <summary>
    /// Разблокирует аутентификацию пользователя в сессиии по uuid.
    /// </summary>
    /// <param name="uuid"> Uuid профиля пользователя.</param>
    public bool UnlockSignIn(string uuid)
    {
        return m_signInProcesses.TryRemove(uuid, out _);
    }
    
    /// <summary>
    /// Выполняет актуализации данных учетной записи авторизованного в ПОИБ пользователя.
    /// </summary>
    /// <param name="uuid"> Uuid профиля пользователя.</param>
    /// <param name="cancellationToken"> Признак отмены нити.</param>
    /// <returns> Признак успешного выполнения.</returns>
    public async Task<bool> HandleRequestAsync(string uuid, CancellationToken cancellationToken)
    {
        if (m_handlingProcesses.TryAdd(uuid, true))
        {
            try
            {
                return await m_memoryCache.GetOrCreateAsync(GetCacheKeyForUserId(uuid), async ce =>
                {
                    ce.SetOptions(new MemoryCacheEntryOptions()
                        .SetAbsoluteExpiration(TimeSpan.FromSeconds(ACCOUNT_EXPIRATION_SEC)));
                    try
                    {
                        var (result, _) = await CreateOrUpdateAccountAsync(uuid, cancellationToken);
                        return result;
                    }
                    catch (Exception e) when(!cancellationToken.IsCancellationRequested)
                    {
                        m_logger.LogError(e, "*ПОИБ*: Актуализация учетных данных профиля '{Uuid}'.", uuid);
                        return false;
                    }
                });
            }
            finally
            {
                m_handlingProcesses.TryRemove(uuid, out _);
            }
        }
        return false;
    }

    /// <summary>
    /// Выполняет запуск фонового процесса актуализации данных профиля пользователя ПОИБ.
    /// </summary>
    /// <param name="eventId"> Идентификатор события.</param>
    /// <param name="uuid"> Uuid профиля пользователя.</param>
    /// <param name="eventType"> Тип события.</param>
    /// <param name="cancellationToken"> Признак отмены нити.</param>
    /// <returns> Признак асинхронности.</returns>
    public Task HandleEventAsync(long eventId, string uuid, string eventType, CancellationToken cancellationToken)
    {
        if (!m_waitingProcesses.TryAdd(uuid, true))
        {
            m_logger.LogInformation("*ПОИБ*: Событие #{Id} пропущено! Событие данного профиля '{Uuid}' уже готовится к обработке.",
                eventId, uuid);
            return Task.CompletedTask;
        }

        Task.Delay(TimeSpan.FromSeconds(WAITING_SEC), cancellationToken)
            .ContinueWith(
                async (t, s) =>
                {
                    try
                    {
                        await m_workersPool.ExecuteBackgroundAsync<AuthenticationWorker>(async (w, ct) =>
                            await ((AuthenticationWorker)w)
                                .ProcessDeferredAsync(eventId, uuid, eventType, ct), cancellationToken);
                    }
                    catch (Exception e)
                    {
                        m_logger.LogError(e, "*ПОИБ*: Постановка обработки события #{Id} профиля `{Uuid}` в очередь.",
                            eventId, uuid);
                    }
                    finally
                    {
                        m_waitingProcesses.TryRemove(uuid, out _);
                    }
                },
                null,
                CancellationToken.None
            );
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Актуализация данных профиля пользователя ПОИБ.
    /// </summary>
    /// <param name="eventId"> Идентификатор события.</param>
    /// <param name="uuid"> Uuid профиля пользователя.</param>
    /// <param name="eventType"> Тип события.</param>
    /// <param name="cancellationToken"> Признак отмены нити.</param>
    /// <returns> Признак актуализации профиля.</returns>
    private async Task<bool> ProcessDeferredAsync(long eventId, string uuid, string eventType,
        CancellationToken cancellationToken)
    {
        if (!m_handlingProcesses.TryAdd(uuid, true))
        {
            m_logger.LogInformation("*ПОИБ*: Событие #{Id} пропущено! Событие данного профиля '{Uuid}' уже обрабатывается.",
                eventId, uuid);
            return false;
        }

        try
        {
            m_logger.LogInformation("*ПОИБ*: Обработка события #{Id} профиля `{Profile}`...", eventId, uuid);
            var (result, _) = await CreateOrUpdateAccountAsync(uuid, cancellationToken);
            return result;
        }
        catch (Exception e) when(!cancellationToken.IsCancellationRequested)
        {
            m_logger.LogError(e, "*ПОИБ*: Актуализация учетных данных профиля '{Uuid}' (событие #{Id} `{Type}`).",
                uuid, eventId, eventType);
            return false;
        }
        finally
        {
            m_handlingProcesses.TryRemove(uuid, out _);
        }
    }

    private object GetCacheKeyForUserId(string uuid)
    {
        return $"poib:user:{uuid}";
    }

    /// <summary>
    /// Аутентификация пользователя по иднтификатору его пофиля в ПОИБ.
    /// </summary>
    /// <param name="uuid"> Uuid профиля пользователя.</param>
    /// <param name="schemeName"> Наименование схемы аутентификации.</param>
    /// <param name="cancellationToken"> Признак отмены нити.</param>
    /// <returns> Идентификационнные значения пользователя.</returns>
    public async Task<(ClaimsPrincipal?, string?)> AuthenticateAsync(string uuid, string schemeName,
        CancellationToken cancellationToken)
    {
        m_logger.LogInformation("*ПОИБ*: Аутентификация пользователя с профилем '{Id}'.",
            uuid);
        var (result, login) = await CreateOrUpdateAccountAsync(uuid, cancellationToken);
        if (string.IsNullOrEmpty(login))
        {
            return (null, null);
        }
        using var entry = m_memoryCache.CreateEntry(GetCacheKeyForUserId(uuid));
        entry.Value = result;
        entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(ACCOUNT_EXPIRATION_SEC);

        var principal = new ClaimsPrincipal();
        var claims = new List<Claim>()
        {
            new Claim("scope","api"),
            new Claim("preferred_username", login)
        };

        principal.AddIdentity(new ClaimsIdentity(claims, schemeName));
        return (principal, login);
    }

    private async Task<(bool, string?)> CreateOrUpdateAccountAsync(string uuid, CancellationToken cancellationToken)
    {
        var profile = await m_poibClient.GetProfileAsync(uuid, cancellationToken);
        var login = profile?.User?.Inn;
        if (profile == null || string.IsNullOrEmpty(login))
        {
            m_logger.LogWarning("*ПОИБ*: Не получены данные о профиле пользователя '{Id}'.", uuid);
            return (false, login);
        }
        var roles = await m_poibClient.GetRolesAsync(uuid, cancellationToken);
        var accountPoib = CreateAccount(login, profile, roles);

        var accountDb = await m_accountRepository.GetAsync(login, cancellationToken);
        var result = true;
        if (accountDb == null)
        {
            m_logger.LogInformation("*ПОИБ*: Учетная запись '{Login}' профиля '{Uuid}' не найдена в БД. Создание новой: {Note}  [{Groups}]...",
                login, uuid, accountPoib.Note, String.Join(',', accountPoib.Groups));
            await m_accountRepository.CreateAsync(accountPoib, cancellationToken);
        }
        else if (accountDb.Equals(accountPoib))
        {
            // Нет обновлений...
            m_logger.LogDebug("*ПОИБ*: Данные профиля '{Uuid}' пользователя '{Login}' не отличаются от данных учетной записи в БД: [{Groups1}] = [{Groups2}]",
                uuid, login, String.Join(',', accountDb.Groups), String.Join(',', accountPoib.Groups));
            result = false;
        }
        else
        {
            m_logger.LogInformation("*ПОИБ*: Данные профиля '{Uuid}' пользователя '{Login}' отличаются от данных учетной записи в БД. Актуализация: {Note}  [{Groups}]...",
                uuid, login, accountPoib.Note, String.Join(',', accountPoib.Groups));
            await m_accountRepository.UpdateAsync(accountPoib, cancellationToken);
        }

        return (result, login);
    }

    /// <summary>
    /// Начальное формирование учетной записи в ПОИБ.
    /// </summary>
    /// <param name="login"> Логин учетной записи.</param>
    /// <param name="profile"> Данные профиля пользователя в ПОИБ.</param>
    /// <param name="roles"> Роли пользователя в ПОИБ.</param>
    private static Account CreateAccount(string login, ProfileDto profile, RoleDto[]? roles)
    {
        return new ()
        {
            Id = login,
            Name = $"{profile.User?.LastName} {profile.User?.FirstName} {profile.User?.MiddleName}",
            Post = profile.PositionName,
            Email = profile.Email,
            Phone = profile.User?.Phone,
            Note = $"{profile.User?.LastName} {profile.User?.FirstName?.FirstOrDefault()}. {profile.User?.MiddleName?.FirstOrDefault()}.",
            Blocked = profile.Blocked,
            Groups = roles?.Select(r => r.TechName).OrderBy(r => r, StringComparer.OrdinalIgnoreCase).ToArray() ?? []
        };
    }
}
