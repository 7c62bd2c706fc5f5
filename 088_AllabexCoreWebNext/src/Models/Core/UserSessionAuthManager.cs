using System.Data;
using System.Security.Claims;
using Allabex.Core.Data;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IdentityModel;
using Allabex.IdentityModel.Jwt;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Models.Core;

/// <summary>
/// Opens the <see cref="UserSession"/> of a user an outside provider has already authenticated: the
/// session of the principal's user ("preferred_username") works on the database of the connection
/// profile the principal names ("profile_name"; the first profile when it names none), as the application's
/// user of that login (its id, kind and flags in dbo.sys_users, 0 when it has none, and the database's versions), with the complex of that database and the user's full name, and is stored
/// under a new client id, which goes into the principal, so the cookie signed in with it finds the session.
/// </summary>
public class UserSessionAuthManager : IBaseAuthManager
{
    private readonly Func<string, SqlClientSettings> m_sqlSettingsFactory;
    private readonly IUserSessionStorage m_userSessionStorage;
    private readonly IUserSessionAccessor m_userSessionAccessor;
    private readonly ILogger<UserSessionAuthManager> m_logger;
    private readonly DbAccessProvider m_dbAccessProvider;

    public UserSessionAuthManager(Func<string, SqlClientSettings> sqlSettingsFactory, IUserSessionStorage userSessionStorage,
        IUserSessionAccessor userSessionAccessor, ILogger<UserSessionAuthManager> logger, DbAccessProvider dbAccessProvider)
    {
        m_dbAccessProvider = dbAccessProvider;
        m_sqlSettingsFactory = sqlSettingsFactory;
        m_userSessionStorage = userSessionStorage;
        m_userSessionAccessor = userSessionAccessor;
        m_logger = logger;
    }

    /// <summary>
    /// An unknown profile is logged and leaves the user without a session.
    /// </summary>
    public async Task SignInAsync(HttpContext httpContext, ClaimsPrincipal principal, string accessToken, CancellationToken cancellationToken)
    {
        var userClaims = new UserClaims(principal.Claims);
        var clientSettings = m_sqlSettingsFactory(userClaims.Profile);
        if (clientSettings == null)
        {
            m_logger.LogError("SignInAsync: профиль {Profile} не найден", userClaims.Profile);
            return;
        }
        var connectionSettings = (ConnectionSettings)clientSettings.ConnectionSettings.Clone();
        connectionSettings.UserHostAddress = httpContext.Connection.RemoteIpAddress?.ToString();
        var dbAccess = m_dbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType);
        var login = dbAccess.CreateParameter("login", userClaims.UserName);
        // Who the user is, as the password sign-in reads it for its role (dbo.user_info, 045 UserSession.UpdateSessionParameters).
        var user = (await dbAccess.ExecuteDataTableAsync(connectionSettings, null, CommandType.Text,
            "select u.id, u.link, u.full_name, u.user_type, u.is_sys_admin, u.is_general_admin, u.is_advanced, p.db_version, p.platform_version " +
            "from dbo.sys_users u left join dbo.sys_project_class p on 1 = 1 where u.login = " + dbAccess.GetParameterPlaceholder(login.ParameterName),
            cancellationToken, login)).Rows.Cast<DataRow>().FirstOrDefault();
        if (user != null)
        {
            connectionSettings.UserId = Convert.ToInt32(user["id"]);
            connectionSettings.UserLink = Convert.ToInt32(user["link"]);
            connectionSettings.UserType = (UserTypes)Convert.ToInt32(user["user_type"]);
            connectionSettings.UserIsSysAdmin = user["is_sys_admin"] is true;
            connectionSettings.UserIsGeneralAdmin = user["is_general_admin"] is true;
            connectionSettings.UserIsAdvanced = user["is_advanced"] is true;
            connectionSettings.DbVersion = user["db_version"] as string;
            connectionSettings.PlatformVersion = user["platform_version"] as string;
        }
        var clientId = Guid.NewGuid().ToString("N");
        ((ClaimsIdentity)principal.Identity).AddClaim(new Claim(UserSessionAccessor.CLIENT_ID_CLAIM, clientId));
        var userSession = new UserSession
        {
            ClientId = clientId,
            Id = connectionSettings.UserId,
            Name = userClaims.UserName,
            Authorized = true,
            IsAdmin = connectionSettings.UserType.HasFlag(UserTypes.Administrator),
            ConnectionSettings = connectionSettings,
            DataSource = new DataSource(connectionSettings)
        };
        // The complex the database belongs to (dbo.project_class), as the password sign-in takes it (045 LoginManager).
        userSession.ProjectClass = await new Allabex.Core.DomainModels.Abstract.ModelProvider<Allabex.Core.DomainObjects.ProjectClassModel>(
            () => new Allabex.Core.DomainObjects.ProjectClassModel(m_dbAccessProvider)).ResolveModel(userSession.DataSource).GetDataAsync(cancellationToken);
        // With the user's full name (dbo.sys_users), as the password sign-in takes it.
        userSession.ProjectClass?.UserName = user?["full_name"] as string;
        await m_userSessionStorage.PutOrUpdateAsync(clientId, userSession);
        m_userSessionAccessor.UserSession = userSession;
    }

    public async Task SignOutAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        await httpContext.SignOutAsync("Cookies");
    }

    /// <summary>
    /// A ticket when the cookie authenticates and its session is signed in; null otherwise.
    /// </summary>
    public async Task<AuthenticationTicket> IsRequestAuthorizedAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        var cookieAuthenticateResult = await httpContext.AuthenticateAsync("Cookies");
        if (!cookieAuthenticateResult.Succeeded)
        {
            return null;
        }
        return m_userSessionAccessor.UserSession is { Authorized: true }
            ? new AuthenticationTicket(cookieAuthenticateResult.Principal, cookieAuthenticateResult.Properties, "Cookies")
            : null;
    }

    public string GetLogoutMessage(HttpContext httpContext)
    {
        return string.Empty;
    }

    public string GetLogoutRedirectUri(HttpContext httpContext)
    {
        return string.Empty;
    }
}
