/*
 * Signs a user in through the database's own password check. The request's profile becomes
 * connection settings, a fresh session with a new client id is given those settings, and the login
 * manager tries it against the database. Refusals for a wrong password, a blocked user or an
 * unregistered user become a ConnectionResult with a message rather than an exception; any other
 * exception leaves the sign-in. The cookie is issued and the session placed on the accessor only
 * when the start info yields a principal. The later checks read that same "Cookies" scheme and
 * accessor session.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IdentityModel.Configuration;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using AuthenticationOptions = Allabex.IdentityModel.Configuration.AuthenticationOptions;

namespace Allabex.WebNext.Core.Models.Login;

/// <summary>
/// The first mode of <see cref="IAuthManager"/>: sign-in by password, the user's login and password
/// being those of the user of the database the profile names (<see cref="AuthenticationMethod.DBMS"/>).
/// A sign-in opens a new <see cref="UserSession"/> under a new client id, signs the user in to the
/// database (<see cref="ILoginManager"/>) and, when that lets the user in, signs the cookie in with
/// the principal of <see cref="StartSessionInfo"/>. Sign-ins by an identity provider's token, by
/// certificate and the password recovery are not this mode's: they throw "Not Allowed".
/// </summary>
public class DbmsAuthManager : IAuthManager
{
    /// <summary>
    /// SQLSTATE of PostgreSQL's refusal of a password (invalid_password).
    /// </summary>
    private const string INVALID_PASSWORD_STATE = "28P01";

    /// <summary>
    /// SQLSTATE of the refusal of a locked user or login (invalid_authorization_specification: dbo.register_login's, or PostgreSQL's for a role that may not log in).
    /// </summary>
    private const string USER_BLOCKED_STATE = "28000";

    /// <summary>
    /// Opens the database connection for a session; its result, or its exceptions as sorted by the
    /// catch filters, decides the sign-in outcome.
    /// </summary>
    private readonly ILoginManager m_loginManager;
    private readonly ILogger<DbmsAuthManager> m_logger;
    /// <summary>
    /// Maps a profile name to settings: null or empty picks the first configured profile, and an
    /// unknown name gives null.
    /// </summary>
    private readonly Func<string, SqlClientSettings> m_sqlSettingsFactory;
    private readonly AuthenticationOptions m_authenticationOptions;
    /// <summary>
    /// Given to each new session as its storage.
    /// </summary>
    private readonly IUserSessionStorage m_userSessionStorage;
    /// <summary>
    /// Receives the session after a successful sign-in and is read back by
    /// IsRequestAuthorizedAsync.
    /// </summary>
    private readonly IUserSessionAccessor m_userSessionAccessor;

    public DbmsAuthManager(
        ILoginManager loginManager,
        ILoggerFactory logger,
        Func<string, SqlClientSettings> sqlSettingsFactory,
        IOptions<AuthenticationOptions> authenticationOptions,
        IUserSessionStorage userSessionStorage,
        IUserSessionAccessor userSessionAccessor)
    {
        m_loginManager = loginManager;
        m_logger = logger.CreateLogger<DbmsAuthManager>();
        m_sqlSettingsFactory = sqlSettingsFactory;
        // Falls back to default options, so AuthenticationMethod can later be read without a null
        // check.
        m_authenticationOptions = authenticationOptions.Value ?? new AuthenticationOptions();
        m_userSessionStorage = userSessionStorage;
        m_userSessionAccessor = userSessionAccessor;
    }

    public Task<AuthResultDto> SignInAsync(HttpContext httpContext, UserSession userSession, AuthorizeInfoRequestDto authorizeInfoRequest, AuthorizationType authorizationType = AuthorizationType.NOTDEFINED, CancellationToken cancellationToken = default)
    {
        // Windows authentication is refused outright, before the profile is looked up.
        if (authorizationType == AuthorizationType.WindowsAuthentication)
            throw new BadHttpRequestException("Not Allowed");
        // An empty profile name picks the first entry of ConnectionProfiles; a name not in that
        // section yields null.
        var sqlClientSettings = m_sqlSettingsFactory(authorizeInfoRequest.Profile);
        // A missing profile answers AccessDenied, with the profile name in the message, instead of
        // throwing, and nothing is signed in.
        if (sqlClientSettings == null)
        {
            m_logger.LogError("SignInAsync: профиль {Profile} не найден", authorizeInfoRequest.Profile);
            return Task.FromResult(new AuthResultDto { ConnectionResult = ConnectionResult.AccessDenied, Message = $"Профиль подключения {authorizeInfoRequest.Profile} не найден" });
        }
        // The session passed in travels only inside PreLoginInfo; the private overload builds a
        // new session of its own.
        var preLoginInfo = new PreLoginInfo(httpContext, userSession, authorizeInfoRequest.Login, null, authorizeInfoRequest.Password,
            authorizeInfoRequest.Profile, sqlClientSettings, authorizationType, null, null);
        return SignInAsync(preLoginInfo, cancellationToken);
    }

    /// <summary>
    /// The administrator signs in to the database of the default profile.
    /// </summary>
    public Task<AuthResultDto> SignInAsync(HttpContext httpContext, UserSession userSession, AuthorizeInfoAdminRequestDto authorizeInfoRequest, CancellationToken cancellationToken = default)
    {
        // Null asks the factory for the first configured profile, whose server, database and data
        // source type say where the administrator signs in.
        var connectionSettings = m_sqlSettingsFactory(null).ConnectionSettings;
        // The data source type is passed in its text form.
        var preLoginInfo = new PreLoginInfo(httpContext, userSession, authorizeInfoRequest.Login, null, authorizeInfoRequest.Password,
            connectionSettings.Server, connectionSettings.DataBase, $"{connectionSettings.DataSourceType}");
        return SignInAsync(preLoginInfo, cancellationToken);
    }

    private async Task<AuthResultDto> SignInAsync(PreLoginInfo preLoginInfo, CancellationToken cancellationToken)
    {
        var httpContext = preLoginInfo.HttpContext;
        // Each sign-in gets a new client id, so a retry never reuses the id of an earlier attempt.
        preLoginInfo.ClientId = httpContext.CreateClientId();
        // Null when the remote address is not known.
        preLoginInfo.UserHostAddress = httpContext.Connection.RemoteIpAddress?.ToString();
        // Empty when the request has no User-Agent header.
        preLoginInfo.UserAgent = httpContext.Request.Headers["User-Agent"].ToString();

        // The session is built here rather than taken from the caller, and the login and password
        // from the request become the database login.
        var userSession = new UserSession
        {
            ClientId = preLoginInfo.ClientId,
            Name = preLoginInfo.UserName,
            Storage = m_userSessionStorage,
            AuthenticationMethod = m_authenticationOptions.AuthenticationMethod,
            AuthorizationType = preLoginInfo.AuthorizationType
        };
        // Connection settings must be in place before LoginUserSessionAsync, which connects with
        // them; the app id and licensing mode are read from the new session itself.
        await userSession.InitConnectionSetting(new ConnectionSettings
        {
            DataSourceType = preLoginInfo.DataSourceTypes,
            Server = preLoginInfo.Server,
            DataBase = preLoginInfo.Database,
            UserName = preLoginInfo.UserName,
            Password = preLoginInfo.Password,
            UserHostAddress = preLoginInfo.UserHostAddress,
            ClientAppId = userSession.СlientAppId,
            LicensingMode = userSession.CurrentLicensingMode
        });

        // Every catch below assigns a result, so the value is always set once control passes the
        // try.
        ConnectionResult connectionResult;
        // Stays null on success, so the response carries a message only for a refusal.
        string message = null;
        try
        {
            // An empty login is refused as a wrong one.
            if (string.IsNullOrEmpty(preLoginInfo.UserName))
                throw new InvalidPasswordException(LocalizableResources.DbmsAuthManager_SignInAsync_Неверное_имя_пользователя_или_пароль);
            // Besides InvalidPasswordException, the filter below also takes a DbException whose
            // SqlState is 28P01, so an empty login and a password PostgreSQL rejects both end as
            // InvalidCredentials.
            connectionResult = await m_loginManager.LoginUserSessionAsync(userSession, cancellationToken);
        }
        catch (Exception exception) when (exception is InvalidPasswordException || exception is DbException { SqlState: INVALID_PASSWORD_STATE })
        {
            m_logger.LogWarning("Вход {UserName}: {Message}", preLoginInfo.UserName, exception.Message);
            // Passed on with the pre-login info to StartSessionInfo, so the failure's cause
            // travels with it.
            preLoginInfo.Exception = exception;
            connectionResult = ConnectionResult.InvalidCredentials;
            message = LocalizableResources.DbmsAuthManager_SignInAsync_Неверное_имя_пользователя_или_пароль;
        }
        catch (DbException exception) when (exception.SqlState == USER_BLOCKED_STATE)
        {
            m_logger.LogWarning("Вход {UserName}: {Message}", preLoginInfo.UserName, exception.Message);
            preLoginInfo.Exception = exception;
            connectionResult = ConnectionResult.UserBlocked;
            message = LocalizableResources.DbmsAuthManager_SignInAsync_Пользователь_заблокирован;
        }
        catch (NotRegisteredInDatabaseException exception)
        {
            // The exception's own text goes to the client unchanged and, unlike the other
            // refusals, is not logged.
            preLoginInfo.Exception = exception;
            connectionResult = ConnectionResult.AccessDenied;
            message = exception.Message;
        }

        // Recorded on the session whatever the outcome, refusals included.
        userSession.LoginConnectionResult = connectionResult;
        var startSessionInfo = new StartSessionInfo(connectionResult, preLoginInfo, accounts: userSession.Accounts, userSession: userSession);
        // Without a principal no cookie is issued and the accessor keeps whatever session it had.
        if (startSessionInfo.ClaimsPrincipal != null)
        {
            // The scheme name must match the one read in SignOutAsync, IsRequestAuthorizedAsync
            // and GetAuthenticationInfoAsync.
            await httpContext.SignInAsync("Cookies", startSessionInfo.ClaimsPrincipal, startSessionInfo.AuthenticationProperties);
            // Set only after the cookie sign-in, which lets IsRequestAuthorizedAsync find an
            // authorized session.
            m_userSessionAccessor.UserSession = userSession;
        }

        // Refusals come back as a result code plus text, not as an exception.
        return new AuthResultDto { ConnectionResult = connectionResult, Message = message };
    }

    public Task SignInAsync(HttpContext httpContext, ClaimsPrincipal principal, string accessToken, CancellationToken cancellationToken)
    {
        throw new BadHttpRequestException("Not Allowed");
    }

    public async Task SignOutAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        // Only the cookie is removed; this method does not touch the session or its storage.
        await httpContext.SignOutAsync("Cookies");
    }

    /// <summary>
    /// A ticket when the cookie authenticates and its session is signed in to the database; null otherwise.
    /// </summary>
    public async Task<AuthenticationTicket> IsRequestAuthorizedAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        // Authenticates the cookie itself rather than relying on context.User.
        var cookieAuthenticateResult = await httpContext.AuthenticateAsync("Cookies");
        if (!cookieAuthenticateResult.Succeeded)
        {
            return null;
        }
        // A valid cookie alone is not enough: the accessor's session must also report
        // IsAuthorized, otherwise null.
        return m_userSessionAccessor.UserSession is { IsAuthorized: true }
            ? new AuthenticationTicket(cookieAuthenticateResult.Principal, cookieAuthenticateResult.Properties, "Cookies")
            : null;
    }

    public string GetLogoutMessage(HttpContext httpContext)
    {
        // The text comes from the resource named for DefaultAuthManager.
        return LocalizableResources.DefaultAuthManager_GetLogoutMessage_;
    }

    public string GetLogoutRedirectUri(HttpContext httpContext)
    {
        // This mode gives no redirect address; callers get an empty string, not null.
        return string.Empty;
    }

    /// <summary>
    /// The user is authenticated by the sign-in cookie.
    /// </summary>
    public async Task<AuthenticationInfoDto> GetAuthenticationInfoAsync(HttpContext context, string loginHint = null)
    {
        // A missing identity counts as not authenticated.
        var isAuthenticated = context.User.Identity?.IsAuthenticated ?? false;
        var claimsPrincipal = context.User;
        if (!isAuthenticated)
        {
            // When the request's user is not yet authenticated, the cookie is tried directly, and
            // its principal replaces context.User in the result.
            var authResult = await context.AuthenticateAsync("Cookies");
            isAuthenticated = authResult.Succeeded;
            claimsPrincipal = authResult.Principal;
        }
        // The authorization type comes from the platform configuration, not from the request.
        var info = new AuthenticationInfoDto(isAuthenticated, claimsPrincipal, m_authenticationOptions.AuthenticationMethod, "Cookies",
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationType);
        // Switching accounts is suggested only when a signed-in user differs from a non-blank
        // hint; case is ignored, so the hint "Admin" with the user "admin" suggests nothing.
        if (info.IsAuthenticated && !string.IsNullOrWhiteSpace(loginHint) && !loginHint.Equals(info.UserName, StringComparison.OrdinalIgnoreCase))
        {
            info.SuggestSwitchAccount = true;
        }
        return info;
    }

    public List<AccountDescription> GetCertAccounts(CertAccountsDto requestDto)
    {
        // Certificate accounts, the continued sign-in and the whole password recovery flow below
        // all refuse in the same way.
        throw new BadHttpRequestException("Not Allowed");
    }

    public Task<AuthResultDto> ContinueSignInAsync(HttpContext httpContext, UserSession userSession, SearchParamsDto continueDto, CancellationToken cancellationToken = default)
    {
        throw new BadHttpRequestException("Not Allowed");
    }

    public Task SendPasswordRecoveryMessageAsync(HttpContext httpContext, string login, string imagePath, string profile = null, CancellationToken cancellationToken = default)
    {
        throw new BadHttpRequestException("Not Allowed");
    }

    public Task<PasswordPoliciesResponse> CheckPasswordRecoveryRequestAsync(HttpContext httpContext, PasswordRecoveryParamsRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        throw new BadHttpRequestException("Not Allowed");
    }

    public Task<string> SavePasswordRecoveryAsync(HttpContext httpContext, PasswordRecoveryParamsRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        throw new BadHttpRequestException("Not Allowed");
    }

    public Task HandleInvalidPasswordException(HttpContext httpContext, InvalidPasswordException exception)
    {
        throw new BadHttpRequestException("Not Allowed");
    }

    /// <summary>
    /// The session's commands run as the database user who signed in; there is no other user to set.
    /// </summary>
    public Task SetExecutionContextUserAsync(CommandArguments args, CancellationToken cancellationToken = default)
    {
        // Completes at once and leaves args unchanged.
        return Task.CompletedTask;
    }
}
