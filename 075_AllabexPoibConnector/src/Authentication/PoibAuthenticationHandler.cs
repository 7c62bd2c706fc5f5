/*
 * Authenticates requests that carry a profile uuid, read by IsPoibRequest, through the POIB
 * profile service. If the base auth manager already accepts the request, its ticket is reused
 * under this scheme and a background refresh of the account data is queued. Otherwise the worker's
 * per-uuid sign-in lock is taken. The worker then builds a principal and login from the profile, a
 * dbms token is requested for that login, and the base manager signs the user in. The lock is
 * released in a finally block on every path after it is taken.
 */
using System;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Allabex.MQ.Core.LocalPool;
using Allabex.Services.Common.Models;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Allabex.IdentityModel;
using Allabex.IdentityModel.Jwt;

namespace Allabex.Poib.Connector.Authentication;

/// <summary>
/// Обработчик аутентификации пользователей ПОИБ.
/// </summary>
public class PoibAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
{
    private IBaseAuthManager m_authManager;
    private WorkersPool m_workersPool;
    /// <summary>
    /// Must be the same worker instance that other requests use, since its per-uuid sign-in lock
    /// lives in the instance.
    /// </summary>
    private AuthenticationWorker m_authenticationWorker;
    private IDbmsJwtGenerator m_jwtGenerator;

    /// <summary>
    /// Журнал событий.
    /// </summary>
    private readonly ILogger<PoibAuthenticationHandler> m_logger;

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="options"> Семантика параметров.</param>
    /// <param name="authManager"> Сервис управления аутентификацией и авторизацией.</param>
    /// <param name="workersPool"> Пул обработчиков данных.</param>
    /// <param name="authenticationWorker"> Обработчик авторизации пользователей ПОИБ.</param>
    /// <param name="jwtGenerator"> Генератор идентификаторов доступа dbms.</param>
    /// <param name="logger"> Журнал событий.</param>
    /// <param name="encoder"> Кодек Url.</param>
    public PoibAuthenticationHandler(
        IOptionsMonitor<AuthenticationSchemeOptions> options, 
        IBaseAuthManager authManager, 
        WorkersPool workersPool, 
        AuthenticationWorker authenticationWorker,
        IDbmsJwtGenerator jwtGenerator, 
        ILoggerFactory logger, 
        UrlEncoder encoder) : base(options, logger, encoder)
    {
        m_authManager = authManager;
        m_workersPool = workersPool;
        m_authenticationWorker = authenticationWorker;
        m_jwtGenerator = jwtGenerator;
        m_logger = logger.CreateLogger<PoibAuthenticationHandler>();
    }
    
    /// <summary>
    /// Автоаыентификация через ПОИБ.
    /// </summary>
    /// <returns>Статус аутентификации.</returns>
    protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // Tied to the request, so a client disconnect cancels the profile service calls and the
        // token request.
        var cancellationToken = Context.RequestAborted;
        if (!Context.Request.IsPoibRequest(out var uuid))
        {
            m_logger.LogWarning("*ПОИБ*: Не указан UUID в http-заголовках");
            // NoResult rather than Fail leaves the request to other authentication schemes.
            return AuthenticateResult.NoResult();
        }
        
        var ticket = await m_authManager.IsRequestAuthorizedAsync(Context, cancellationToken);
        if(ticket != null) // Пользователь уже авторизован, но учетные данные необходимо актуализировать...
        {
            // HandleRequestAsync skips the uuid while a refresh for it is already running, or
            // while its result is still cached for 300 seconds, so repeated requests do not each
            // call the profile service.
            await m_workersPool.ExecuteBackgroundAsync<AuthenticationWorker>(async (w, ct) =>
                await ((AuthenticationWorker)w).HandleRequestAsync(uuid, ct), cancellationToken);
            return AuthenticateResult.Success(new AuthenticationTicket(ticket.Principal, ticket.Properties, Scheme.Name));
        }

        // Блокировка на время локальной обработки входа с ПОИБ...
        if (!m_authenticationWorker.LockSignIn(uuid))// Вход невозможен, внутренние процессы по пользователю не завершены...
        {
            // LockSignIn returns false while another request for the same uuid is signing in; this
            // request then stays unauthenticated.
            return AuthenticateResult.NoResult();
        }
        
        try
        {
            ClaimsPrincipal? principal;
            string? login;
            try
            {
                (principal, login) = await m_authenticationWorker.AuthenticateAsync(uuid, Scheme.Name, cancellationToken);
                // AuthenticateAsync returns nulls when the profile is missing or has no Inn, which
                // serves as the login.
                if (principal == null || login == null)
                {
                    return AuthenticateResult.NoResult();
                }
            }
            catch (Exception e) when (!cancellationToken.IsCancellationRequested)
            {
                // The when filter lets errors that come after cancellation propagate instead of
                // turning into Fail.
                m_logger.LogError(e, "*ПОИБ*: Authenticate");
                return AuthenticateResult.Fail(e);
            }
            TokenResponseModel model = await m_jwtGenerator.GetTokenAsync(login, null, null, null, null, null, null, cancellationToken);
            if (model.IsError)
            {
                return AuthenticateResult.Fail($"{model.Code}: {model.Message}");
            }
            // The access token issued above is passed to the base manager together with the
            // principal.
            await m_authManager.SignInAsync(Context, principal, model.AccessToken, cancellationToken);
            return AuthenticateResult.Success(new AuthenticationTicket(principal, new AuthenticationProperties(), Scheme.Name));
        }
        finally
        {
            m_authenticationWorker.UnlockSignIn(uuid);
        }
    }
}
