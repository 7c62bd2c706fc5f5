/*
 * Handles cookie-based request authorization and the creation of a server-side UserSession after
 * an external sign-in has produced a ClaimsPrincipal. SignInAsync resolves SQL client settings
 * from the profile claim, fills a new UserSession with connection settings and a login result, and
 * saves it through IUserSessionStorage. IsRequestAuthorizedAsync issues a cookie
 * AuthenticationTicket only when the cookie authenticates and either the endpoint does not demand
 * a UserSession or the accessor's session is authorized. GetAuthenticationInfoAsync tells the
 * login page which scheme applies and whether to suggest switching accounts. The remaining virtual
 * sign-in, certificate and password-recovery members throw a "Not Allowed" BadHttpRequestException
 * unless overridden.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.DbClient.Configuration;
using Allabex.IdentityModel;
using Allabex.IdentityModel.Configuration;
using Allabex.IdentityModel.Jwt;
using Allabex.SafeListFilter.Interfaces;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Extensions;
using Allabex.Webservice.Lib.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using AuthenticationOptions = Allabex.IdentityModel.Configuration.AuthenticationOptions;
using System.Collections.Generic;
using System.Net;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Models.Login;

public class DefaultAuthManager : IAuthManager
{
    /// <summary>
    /// Endpoint flags read by GetEndpointMetadata: whether AllowAnonymous is present, and the
    /// UserSessionIsAuthorizedAttribute instance, or null when the endpoint lacks it.
    /// </summary>
    public record EndpointMetadata(bool AllowAnonymous, UserSessionIsAuthorizedAttribute UserSessionIsAuthorizedAttribute);
    /// <summary>
    /// One exception instance, created per manager, is thrown by every unsupported virtual member
    /// below.
    /// </summary>
    private readonly BadHttpRequestException m_badHttpRequestException = new BadHttpRequestException("Not Allowed");
    private readonly ILoginManager m_loginManager;
    private readonly ILogger<DefaultAuthManager> m_logger;
    private readonly Func<string, SqlClientSettings> m_sqlSettingsFactory;
    private readonly AuthenticationOptions m_authenticationOptions;
    private readonly IUserSessionStorage m_userSessionStorage;
    private readonly IUserSessionAccessor m_userSessionAccessor;
    private readonly ISafeListService m_safeListService;
    private readonly RegistrationAdapter m_registrationAdapter;
    public DefaultAuthManager(
        ILoginManager loginManager,
        ILoggerFactory logger,
        Func<string, SqlClientSettings> sqlSettingsFactory,
        IOptions<AuthenticationOptions> authenticationOptions,
        IUserSessionStorage userSessionStorage,
        IUserSessionAccessor userSessionAccessor,
        ISafeListService safeListService,
        RegistrationAdapter registrationAdapter)
    {
        m_loginManager = loginManager;
        m_logger = logger.CreateLogger<DefaultAuthManager>();
        m_sqlSettingsFactory = sqlSettingsFactory;
        m_userSessionStorage = userSessionStorage;
        m_userSessionAccessor = userSessionAccessor;
        m_safeListService = safeListService;
        m_registrationAdapter = registrationAdapter;
        m_authenticationOptions = authenticationOptions.Value;
    }

    /// <summary>
    /// Returns early, only logging, when the principal is null or its profile has no SQL settings,
    /// so no session is saved in those cases. Otherwise the steps run in order: the client id is
    /// written into the principal, the session gets its access token and connection settings,
    /// LoginUserSessionAsync receives the prepared session, and Save runs last so the stored
    /// session carries the login result.
    /// </summary>
    public async Task SignInAsync(HttpContext httpContext, ClaimsPrincipal principal, string accessToken, CancellationToken cancellationToken)
    {
        if (principal == null)
        {
            m_logger.LogError("StartSessionAndLoginAsync: пользователь не аутентифицирован (context.Principal == null)");
            return;
        }
        var userClaims = new UserClaims(principal.Claims);
        // The profile claim selects the SQL client settings; a null result means the profile is
        // unknown.
        var clientSettings = m_sqlSettingsFactory(userClaims.Profile);
        if (clientSettings == null)
        {
            m_logger.LogError("StartSessionAndLoginAsync: профиль {Profile} не найден", userClaims.Profile);
            return;
        }
        var clientId = ClientId.CreateClientId(httpContext);
        var xpksId = httpContext.CreateXpksId(m_logger);
        var rsa = httpContext.GetRsa();
        principal.SetClientId(clientId);
        var userSession = new UserSession(
            m_userSessionStorage,
            clientId,
            xpksId,
            rsa,
            userClaims.Profile
        )
        {
            OpenIdName = userClaims.UserName,
            AuthSvcName = userClaims.UserName,
            AuthenticationMethod = m_authenticationOptions.AuthenticationMethod
        };
        await userSession.SetAccessToken(accessToken);
        var userHostAddress = LoginHelper.GetUserHostAddress(httpContext, m_safeListService, m_logger);
        // Marks the session as authorized through the PTS and SECURITY_SERVICE types before
        // connection settings are built.
        userSession.SetServerAuthorizationType(AuthorizationType.PTS, AuthorizationType.SECURITY_SERVICE);
        // Connection settings are requested for the configured data source type, server and
        // database under the claim's user name; only the first tuple element is used.
        var (cs, _, _) = await clientSettings.GetConnectionSettingsAsync($"{clientSettings.ConnectionSettings.DataSourceType}", clientSettings.ConnectionSettings.Server, clientSettings.ConnectionSettings.DataBase, userClaims.UserName, registrationAdapter: m_registrationAdapter, cancellationToken: cancellationToken);
        // The resolved client address, a null service certificate and an empty culture name
        // overwrite whatever the fetched settings held.
        cs.UserHostAddress = userHostAddress;
        cs.ServiceCertificate = null;
        cs.CultureName = "";
        await userSession.InitConnectionSetting(cs);
        userSession.LoginConnectionResult = await m_loginManager.LoginUserSessionAsync(userSession, cancellationToken);
        await userSession.Save();
    }

    /// <summary>
    /// Only the "Cookies" scheme is signed out; no UserSession is touched here.
    /// </summary>
    public async Task SignOutAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        await httpContext.SignOutAsync("Cookies");
    }

    /// <summary>
    /// Cases traced: cookie fails gives null; no session on an endpoint without
    /// UserSessionIsAuthorizedAttribute, with AllowAnonymous, or with no endpoint at all gives a
    /// ticket; no session on an endpoint that has the attribute and lacks AllowAnonymous falls
    /// through to null; an existing session gives a ticket only when IsAuthorized is true.
    /// </summary>
    public async Task<AuthenticationTicket?> IsRequestAuthorizedAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        var cookieAuthenticateResult = await httpContext.AuthenticateAsync("Cookies");
        m_logger.LogInformation("*Auth*: Cookie authenticated: {R}", cookieAuthenticateResult.Succeeded ? "succeeded" : "none");
        if (!cookieAuthenticateResult.Succeeded)
        {
            return null;
        }
        var userSession = m_userSessionAccessor.UserSession;
        if (userSession == null) // NOTE: Если сессия не авторизована, то это может быть публичный href, перенаправившийся оплатному клиенту
        {
            var endpointMetadata = GetEndpointMetadata(httpContext);
            // Если ссылка не требует наличия UserSession
            if (endpointMetadata?.UserSessionIsAuthorizedAttribute == null || endpointMetadata.AllowAnonymous)
            {
                return new AuthenticationTicket(cookieAuthenticateResult.Principal, cookieAuthenticateResult.Properties, "Cookies");
            }
        }
        m_logger.LogInformation("*Auth*: UserSession is {R}", userSession == null ? "null" : userSession.IsAuthorized ? "authorized" : "not authorized");
        return userSession is { IsAuthorized: true }
            ? new AuthenticationTicket(cookieAuthenticateResult.Principal, cookieAuthenticateResult.Properties, "Cookies")
            : null;
    }

    public async Task SetExecutionContextUserAsync(CommandArguments args, CancellationToken cancellationToken)
    {
        // The user id is looked up and awaited for its effect on args; the returned value is not
        // used here.
        await args.GetUserIdAsync(m_registrationAdapter, m_authenticationOptions.AuthenticationMethod, cancellationToken).ConfigureAwait(false);
    }

    public virtual string GetLogoutMessage(HttpContext context)
    {
        return LocalizableResources.DefaultAuthManager_GetLogoutMessage_;
    }

    public virtual string GetLogoutRedirectUri(HttpContext context)
    {
        // An empty string here means no logout redirect target unless a subclass supplies one.
        return string.Empty;
    }

    /// <summary>
    /// Returns null when routing has not selected an endpoint; callers treat that like an endpoint
    /// without the session attribute.
    /// </summary>
    public static EndpointMetadata? GetEndpointMetadata(HttpContext httpContext)
    {
        var endpoint = httpContext.GetEndpoint();
        if (endpoint == null)
        {
            return null;
        }
        var allowAnonymousAttribute = endpoint.Metadata.GetMetadata<AllowAnonymousAttribute>();
        var userSessionIsAuthorizedAttribute = endpoint.Metadata.GetMetadata<UserSessionIsAuthorizedAttribute>();
        return new EndpointMetadata(allowAnonymousAttribute != null, userSessionIsAuthorizedAttribute);
    }

    /// <summary>
    /// Получить информацию о необходимости перенаправления на страницу аутентификации.
    /// </summary>
    /// <param name="loginHint">Предъявленный пользователем логин. При аутентификации используется провайдер логинов. Клиент может перенаправляться на страницу входа, а логин, введенный в поле <b>userName</b>, передается в провайдер в качестве <paramref name="loginHint"/>. В случае с активной сессией браузера провайдер может не спросить пользователя данные.</param>
    /// <returns>Описание информации о необходимости перенаправления на страницу аутентификации.</returns>
    public async Task<AuthenticationInfoDto> GetAuthenticationInfoAsync(HttpContext context, string? loginHint = null)
    {
        // The scheme follows configuration: "OpenIdConnect" for AuthenticationService, "Cookies"
        // for every other method.
        var scheme = m_authenticationOptions.AuthenticationMethod == AuthenticationMethod.AuthenticationService
            ? "OpenIdConnect"
            : "Cookies";
        // The already-populated context user is used first, and the chosen scheme is authenticated
        // only when that user is not authenticated; a failed result leaves Principal null in the
        // DTO.
        var isAuthenticated = context.User.Identity?.IsAuthenticated ?? false;
        var claimsPrincipal = context.User;
        if (!isAuthenticated)
        {
            var authResult = await context.AuthenticateAsync(scheme);
            isAuthenticated = authResult.Succeeded;
            claimsPrincipal = authResult.Principal;
        }
        var info = new AuthenticationInfoDto(
            isAuthenticated,
            claimsPrincipal,
            m_authenticationOptions.AuthenticationMethod,
            scheme,
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationType);
        // если пользователь ранее зашел из-под другой УЗ - предложить выполнить вход из-под переданной УЗ:
        if (info.IsAuthenticated && !string.IsNullOrWhiteSpace(loginHint) && !loginHint.Equals(info.UserName, StringComparison.OrdinalIgnoreCase))
        {
            info.SuggestSwitchAccount = true;
        }
        if (info.UseLegacyAuthorizationService)
        {
            m_logger.LogWarning($"Используется устаревший метод входа: сервис авторизации.");
        }
        // Authentication-service mode with an empty OpenIdConnect authority is only logged; the
        // info is still returned.
        if (info.UseAuthenticationService && string.IsNullOrEmpty(m_authenticationOptions.OpenIdConnect.Authority))
        {
            m_logger.LogError($"Ошибка конфигурации. Не задан адрес внешнего провайдера аутентификации (openid).");
        }
        return info;
    }

    public virtual Task<AuthResultDto> SignInAsync(HttpContext httpContext, UserSession userSession, AuthorizeInfoAdminRequestDto authorizeInfoRequest, CancellationToken cancellationToken)
    {
        throw m_badHttpRequestException;
    }

    public virtual List<AccountDescription> GetCertAccounts(CertAccountsDto requestDto)
    {
        throw m_badHttpRequestException;
    }

    public virtual Task<AuthResultDto> ContinueSignInAsync(HttpContext httpContext, UserSession userSession, SearchParamsDto continueDto, CancellationToken cancellationToken)
    {
        throw m_badHttpRequestException;
    }

    public virtual Task<AuthResultDto> SignInAsync(HttpContext httpContext, UserSession userSession, AuthorizeInfoRequestDto authorizeInfoRequest, AuthorizationType authorizationType = AuthorizationType.NOTDEFINED, CancellationToken cancellationToken = default)
    {
        throw m_badHttpRequestException;
    }

    public virtual Task SendPasswordRecoveryMessageAsync(HttpContext httpContext, string login, string? imagePath, string? profile = null, CancellationToken cancellationToken = default)
    {
        throw m_badHttpRequestException;
    }

    public virtual Task<PasswordPoliciesResponse> CheckPasswordRecoveryRequestAsync(HttpContext httpContext, PasswordRecoveryParamsRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        throw m_badHttpRequestException;
    }

    public virtual Task<string?> SavePasswordRecoveryAsync(HttpContext httpContext, PasswordRecoveryParamsRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        throw m_badHttpRequestException;
    }

    public virtual Task HandleInvalidPasswordException(HttpContext httpContext, InvalidPasswordException exception)
    {
        throw m_badHttpRequestException;
    }
}
